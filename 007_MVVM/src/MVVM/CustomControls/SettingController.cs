/*
 * Saves a Setting by key: it loads all stored settings, and if one has the same Key it copies that
 * Id onto the given setting and updates it; otherwise it adds a new Setting that carries only Key
 * and Value.
 */
using System;
using System.Linq;
using Domain.Settings;

namespace MVVM.CustomControls
{
    public class SettingController
    {
        public bool SaveUpdateSetting(Setting setting)
        {
            try
            {
                var settingControllers = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers;
                var allSettings = Database.DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();
                // With duplicate keys the first match supplies the Id; any exception along the way
                // is logged and reported as false.
                if (allSettings.FirstOrDefault(x => x.Key == setting.Key) != null)
                {
                    setting.Id = allSettings.FirstOrDefault(x => x.Key == setting.Key).Id;
                    settingControllers.UpdateSetting(setting);
                }
                else
                {
                    settingControllers.AddSetting(new Setting() { Key = setting.Key, Value = setting.Value });
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }
    }
}
