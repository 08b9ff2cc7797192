namespace MVVM.DataProviders.TelbetorReader
{
    using DataTypes.Enums;
    using LangDictionary.Properties;
    using MVVM.WindowService;

    /// <summary>
    ///     What the importers of meter files (.client, .esonel) share: the client imported into and the counts of what came in.
    /// </summary>
    public class ImportDataExtension : DatabaseController
    {
        protected string _clientId;
        protected string _clientName;
        protected int _importedDevices;
        protected int _importedLocalizations;
        protected int _withChangesImportedDevices;
        protected int _withChangesImportedLocalizations;

        /// <summary>The summary of an import: client, then locations and devices imported and imported with changes.</summary>
        public string ImportCountings()
        {
            return Resource.Client + ": " + _clientId + " " + _clientName + "\n" +
                Resource.ImportedSuccsesfuly + ": " + Resource.Localization + " " + _importedLocalizations + ", " +
                Resource.Device + " " + _importedDevices + "\n" +
                Resource.ImportedWithChanges + ": " + Resource.Localization + " " + _withChangesImportedLocalizations + ", " +
                Resource.Device + " " + _withChangesImportedDevices;
        }

        protected void DisplayImportCountings()
        {
            new MessagePopupWindow(Resource.Import, ImportCountings(), MESSAGE_POPUP_TYPES.Ok).ShowDialog();
        }
    }
}
