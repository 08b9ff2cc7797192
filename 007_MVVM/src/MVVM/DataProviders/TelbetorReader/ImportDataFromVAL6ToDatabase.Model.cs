namespace MVVM.DataProviders.TelbetorReader
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using MVVM.CustomControls;
    using MVVM.Models;

    /// <summary>The VAL6 import as its window's model starts it: the selected tests, with progress shown in the model.</summary>
    public partial class ImportDataFromVAL6ToDatabase
    {
        public async Task ImportSelectedTestsToPatPlusDatabaseEngine(List<VAL6DataExtended> selected, int inspectorId, ImportDataFromVAL6Model model)
        {
            DataImportedCorrectly = await Task.Run(() => ImportSelectedTests(selected, inspectorId, value => model.ProgressBarValue = value));
        }
    }
}
