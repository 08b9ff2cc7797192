/*
 * Holds the report heading settings for editing: the name of each report kind, the number shown
 * for several of them, and whether report numbering is switched on. Both lists are filled from the
 * settings store at construction. Each entry pairs a translated label with the stored value, or
 * with an empty string when the key is missing. Save writes the values back under fixed keys by
 * list position. The order in which the Init methods add entries must therefore match the indices
 * Save reads.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Linq;
using MVVM.CustomControls;
using Helpers;
using LangDictionary;

#endregion

namespace MVVM.Models
{
    public class HeadingModel : ObservableObject
    {
        #region _fields

        /// <summary>
        /// Five entries in fixed order: general, PAT, detailed, summary, PAT II. Save maps indices
        /// 0 to 4 onto their keys in that order.
        /// </summary>
        private ObservableCollection<RaportNameExtension> _raportName;

        /// <summary>
        /// Four entries in the order general, summary, detail, PAT, which differs from the name
        /// list's order. Save reads these same indices, so reordering one side alone would store
        /// values under the wrong keys.
        /// </summary>
        private ObservableCollection<RaportNameExtension> _raportNumbering;

        /// <summary>
        /// Stored under the key RaportNumbering as the text bool.ToString produces.
        /// Convert.ToBoolean reads that text back on the next load.
        /// </summary>
        private bool _numberingRaports;

        #endregion

        public HeadingModel()
        {
            InitRaportName();
            InitRaportNumbering();
        }

        public bool NumberingRaports
        {
            get => _numberingRaports;
            set => SetProperty(ref _numberingRaports, value);
        }

        public ObservableCollection<RaportNameExtension> RaportName
        {
            get => _raportName;
            set => SetProperty(ref _raportName, value);
        }
        
        public ObservableCollection<RaportNameExtension> RaportNumbering
        {
            get => _raportNumbering;
            set => SetProperty(ref _raportNumbering, value);
        }
        
        private void InitRaportName()
        {
            // If reading settings throws, the error is logged and RaportName keeps whatever
            // entries were added so far, possibly none.
            try
            {
                RaportName = new ObservableCollection<RaportNameExtension>();
                var settings = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
                RaportName.Add(new RaportNameExtension()
                    {Name = LangDictionary.Properties.Resource.GeneralReport, 
                        Value = settings.FirstOrDefault(x => x.Key == "GeneralRaportName") != null ? settings.FirstOrDefault(x=> x.Key == "GeneralRaportName").Value : string.Empty});
                RaportName.Add(new RaportNameExtension()
                    {Name = LangDictionary.Properties.Resource.PATReport, 
                        Value = settings.FirstOrDefault(x => x.Key == "PatRaportName") != null ? settings.FirstOrDefault(x=> x.Key == "PatRaportName").Value : string.Empty});
                RaportName.Add(new RaportNameExtension()
                    {Name = LangDictionary.Properties.Resource.DetailedReport, 
                        Value = settings.FirstOrDefault(x => x.Key == "DetailRaportName") != null ? settings.FirstOrDefault(x=> x.Key == "DetailRaportName").Value : String.Empty});
                RaportName.Add(new RaportNameExtension()
                    {Name = LangDictionary.Properties.Resource.SummaryReport, 
                        Value = settings.FirstOrDefault(x => x.Key == "SummaryRaportName") != null ? settings.FirstOrDefault(x=> x.Key == "SummaryRaportName").Value : String.Empty});
                // The fifth entry reuses the PAT label with a suffix and is saved under
                // PatRaport2Name.
                RaportName.Add(new RaportNameExtension()
                {
                    Name = LangDictionary.Properties.Resource.PATReport + " II",
                    Value = settings.FirstOrDefault(x => x.Key == "PatRaport2Name") != null ? settings.FirstOrDefault(x=> x.Key == "PatRaport2Name").Value : string.Empty
                });
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }
        private void InitRaportNumbering()
        {
            try
            {
                RaportNumbering = new ObservableCollection<RaportNameExtension>();
                var settings = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
                RaportNumbering.Add(new RaportNameExtension()
                {Name = LangDictionary.Properties.Resource.NumberGeneralRaport, 
                    Value = settings.FirstOrDefault(x => x.Key == "NumberGeneralRaport") != null ? settings.FirstOrDefault(x=> x.Key == "NumberGeneralRaport").Value : string.Empty});
                RaportNumbering.Add(new RaportNameExtension()
                {Name = LangDictionary.Properties.Resource.NumberSummaryRaport, 
                    Value = settings.FirstOrDefault(x => x.Key == "NumberSummaryRaport") != null ? settings.FirstOrDefault(x=> x.Key == "NumberSummaryRaport").Value : string.Empty});
                RaportNumbering.Add(new RaportNameExtension()
                {Name = LangDictionary.Properties.Resource.NumberDetailRaport, 
                    Value = settings.FirstOrDefault(x => x.Key == "NumberDetailRaport") != null ? settings.FirstOrDefault(x=> x.Key == "NumberDetailRaport").Value : string.Empty});
                RaportNumbering.Add(new RaportNameExtension()
                {Name = LangDictionary.Properties.Resource.NumberPatRaport, 
                    Value = settings.FirstOrDefault(x => x.Key == "NumberPatRaport") != null ? settings.FirstOrDefault(x=> x.Key == "NumberPatRaport").Value : string.Empty});
                // A missing key leaves numbering off. A stored value that is not a boolean word
                // makes Convert.ToBoolean throw. By then the four numbering entries are already
                // added, and the flag keeps its previous value, which is false for a new model.
                NumberingRaports = settings.FirstOrDefault(x => x.Key == "RaportNumbering") != null 
                    ? Convert.ToBoolean(settings.FirstOrDefault(x=> x.Key == "RaportNumbering").Value) : false;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Writes ten settings, one per key: names from RaportName indices 0 to 4, then the
        /// numbering flag, then RaportNumbering indices 0 to 3. Nothing here catches exceptions. If
        /// an Init method stopped early and a list is shorter than expected, indexing throws
        /// ArgumentOutOfRangeException to the caller.
        /// </summary>
        public void Save()
        {
            SettingController settingsController = new SettingController();
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "GeneralRaportName", Value = RaportName[0].Value});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "PatRaportName", Value = RaportName[1].Value});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "DetailRaportName", Value = RaportName[2].Value});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "SummaryRaportName", Value = RaportName[3].Value});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "PatRaport2Name", Value = RaportName[4].Value});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "RaportNumbering", Value = NumberingRaports.ToString()});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "NumberGeneralRaport", Value = RaportNumbering[0].Value});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "NumberSummaryRaport", Value = RaportNumbering[1].Value});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "NumberDetailRaport", Value = RaportNumbering[2].Value});
            settingsController.SaveUpdateSetting(new Domain.Settings.Setting(){
                Key = "NumberPatRaport", Value = RaportNumbering[3].Value});
        }
    }
}
