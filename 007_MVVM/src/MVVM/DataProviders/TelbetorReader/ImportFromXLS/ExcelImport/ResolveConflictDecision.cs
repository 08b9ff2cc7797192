/*
 * Holds a merge decision for one XLS trait, its chosen value, and whether that choice applies to
 * all later conflicts.
 */
namespace MVVM.DataProviders.TelbetorReader.ImportFromXLS.ExcelImport
{
    using DataTypes;

    /// <summary>
    /// xls merge decision.
    /// </summary>
    public class ResolveConflictDecision
    {
        public DataTypes.Enums.XLSTypes NameOfTrait { get; set; }

        public XLS_MERGE_TYPES Decision { get; set; }

        public bool IsUsedInAllNextConflict { get; set; }

        public object Value { get; set; }
    }
}
