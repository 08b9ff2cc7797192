/*
 * Handles the admin card actions. It can open the settings folder in the shell, or switch the
 * interface language and save it as the "Language" setting. It can also perform a factory reset:
 * after confirmation it releases the database connection, deletes Configuration.db from the
 * settings folder and restarts the application.
 */
using DataTypes.Enums;
using Database;
using Helpers.Winform;
using LangDictionary;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.WindowService;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using DataTypes;

namespace MVVM.Models
{
    public class AdminCardModel
    {
        public void OpenSettingFolder()
        {
            Process.Start(DataTypes.Constants.PathToPatAnalyze);
        }

        public void ChangeLanguage(LANGUAGE_TYPES language)
        {
            // The new LangConfigurator object is not kept; only what its constructor does matters
            // here.
            new LangConfigurator(language);
            SettingController settingController = new SettingController();
            Domain.Settings.Setting settingsLang = new Domain.Settings.Setting
            {
                Key = "Language",
                Value = language.ToString()
            };
            // The value is saved as the enum member's name, produced by ToString.
            settingController.SaveUpdateSetting(settingsLang);

            MessagePopupWindow popop = new MessagePopupWindow(Resource.Update, Resource.ChangeLanguage, MESSAGE_POPUP_TYPES.Ok);
            popop.ShowDialog();
        }

        internal void RestoreToFactorySettings()
        {
            MessagePopupWindow popop = new MessagePopupWindow(Resource.Warning, Resource.ProgramRestore, MESSAGE_POPUP_TYPES.OK_Cancel);
            // Nothing happens unless the user confirms the OK/Cancel popup.
            if (popop.ShowDialog())
            {
                try
                {
                    // The connection is released first so that the configuration file is not held
                    // open when it is deleted.
                    DatabaseConnection.DisposeConnection();
                    if (File.Exists(DataTypes.Constants.PathToPatAnalyze + "\\Configuration.db"))
                    {
                        File.Delete(DataTypes.Constants.PathToPatAnalyze + "\\Configuration.db");
                    }
                    // A new instance of the executable starts before the current one shuts down.
                    // If any step throws, the error is logged and the running instance carries on.
                    Process.Start(Application.ResourceAssembly.Location);
                    Application.Current.Shutdown();
                }
                catch(Exception ex)
                {
                    Logger.LogError(ex);
                }
            }
        }
    }
}
