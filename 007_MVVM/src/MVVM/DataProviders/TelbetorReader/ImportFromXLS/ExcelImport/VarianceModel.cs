namespace MVVM.DataProviders.TelbetorReader.ImportFromXLS.ExcelImport
{
    /// <summary>
    /// Variance model for import excel file.
    /// </summary>
    public class Variance
    {
        public DataTypes.Enums.XLSTypes NameOfTrait { get; set; }

        public object ValueFromXLS { get; set; }

        public object ValueFromDataBase { get; set; }
    }
}
