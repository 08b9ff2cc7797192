/*
 * Sends e-mail reminders to inspectors about upcoming meter tests, for every client data file
 * found in a folder. The constructor reads the SMTP settings once, and creates a mail client only
 * if all four settings are present. sendMail then walks the client files. For each file it
 * temporarily points the global Constants.ClientIdName at that file, opens a DatabaseConnection,
 * and collects the mails due. Errors are logged rather than thrown, and an SMTP server message is
 * shown to the user in a modal warning popup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataTypes;
using Database;
using Database.Controllers;
using DataTypes.Enums;
using Domain.Client;
using Domain.Settings;
using Helpers;
using LangDictionary.Properties;
using MVVM.WindowService;

namespace MVVM.SMTP
{
    /// <summary>
    /// Obsluga powiadomien e-mail
    /// </summary>
    public class SendNotification
    {
        /// <summary>
        /// Stays null when any SMTP setting is empty. sendMail checks for this and returns false
        /// before doing any work.
        /// </summary>
        Helpers.SMTP smtp;

        /// <summary>
        /// Konstruktor klasy, inicjalizuje ustawienia SMTP
        /// </summary>
        public SendNotification() : base()
        { 
            Init();
        }

        /// <summary>
        /// Inicjalizowanie wszystkich potrzebnych informacji na temat SMTP
        /// </summary>
        private void Init()
        {
            // A setting that is missing gets a fallback value. The port falls back to "0", and the
            // other three fall back to string.Empty.
            var setting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings();

            var serverEmail = setting.FirstOrDefault(x => x.Key == "ServerEmail") != null ? setting.FirstOrDefault(x => x.Key == "ServerEmail").Value : string.Empty;

            var serverPort = setting.FirstOrDefault(x => x.Key == "ServerPort") != null ? setting.FirstOrDefault(x => x.Key == "ServerPort").Value : "0";

            var emailLogin = setting.FirstOrDefault(x => x.Key == "EmailLogin") != null ? setting.FirstOrDefault(x => x.Key == "EmailLogin").Value : string.Empty;

            var emailPass = setting.FirstOrDefault(x => x.Key == "EmailPass") != null ? setting.FirstOrDefault(x => x.Key == "EmailPass").Value : string.Empty;

            // All four values must be non-empty strings. A missing server, login or password
            // therefore leaves smtp unset.
            if (!(new string[] { serverEmail, serverPort, emailLogin, emailPass }).Contains(string.Empty))
            {
                smtp = new Helpers.SMTP(serverEmail, emailLogin, Convert.ToInt32(serverPort), emailPass);
            }
        }

        /// <summary>
        /// Funkcja odpowiadajaca za wysylanie wiadomosci
        /// </summary>
        /// <returns>Wiadomosc przeslana bez bledu</returns>
        public async System.Threading.Tasks.Task<bool> sendMail()
        {
            try
            {
                if (smtp == null)
                    return false;
                // The boolean result of GetClient is discarded. Failures inside it are logged
                // there, and this method still returns true.
                await GetClient();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Funkcja ktora pobiera pliki klientow 
        /// </summary>
        /// <returns></returns>
        private async System.Threading.Tasks.Task<bool> GetClient()
        {
            // Keeps the current global client name so that the finally block can restore it, even
            // after an exception.
            var clientIdName = Constants.ClientIdName;
            try
            {
                // Only files directly in the folder are read, not files in subfolders. Their file
                // names are used as client identifiers.
                var clientFiles = Directory.GetFiles(Constants.PathToPatAnalyzeClients, Constants.PatAnalyzeFileExtension, SearchOption.TopDirectoryOnly).ToList();

                for (int i = 0; i < clientFiles.Count; i++)
                {
                    // The name is set before the connection below is created, so each
                    // DatabaseConnection is opened while the global names the current file.
                    Constants.ClientIdName = new FileInfo(clientFiles[i]).Name;

                    using (DatabaseConnection db = new DatabaseConnection())
                    {
                        var dbController = db.DbClient.ClientControllerManager;

                        await GetTestByMeter(dbController);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
            finally
            {
                Constants.ClientIdName = clientIdName;
            }
        }

        /// <summary>
        /// Funkcja, ktora wysyla powiadomienie o wykonaniu przegladu urzadzen pomiarowych u klientow
        /// </summary>
        /// <param name="dbController"></param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task<bool> GetTestByMeter(ClientControllerManager dbController)
        {
            try
            {
                // Each tuple becomes one mail: Item1 is the recipient, Item2 is the body, and the
                // subject is fixed. The callback passes any server message to the popup.
                foreach (var mail in GetNotifications(dbController))
                    await smtp.SendMail(mail.Item1, mail.Item2, Resource.SendNotifications, (x) => DisplaySMTPExceptionMessage(x));

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// The mails due for one client file: (inspector's e-mail, device name and test date) for each test made with a meter
        /// whose test date is "DayBeforeReminder" days from today.
        /// </summary>
        public List<Tuple<string, string>> GetNotifications(ClientControllerManager dbController)
        {
            var mails = new List<Tuple<string, string>>();
            // Read on every call. If the setting is missing, the method returns an empty list.
            var dayBeforeSetting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetAllSettings().FirstOrDefault(x => x.Key == "DayBeforeReminder");

            if (dayBeforeSetting != null)
            {
                if (dayBeforeSetting.Value?.Length != 0)
                {
                    // The value is a day offset from now. For example, "7" on 10 March gives 17
                    // March, and only meters whose TestDate equals that date are kept.
                    var reminderDay = DateTime.Now.AddDays(Convert.ToInt16(dayBeforeSetting.Value));

                    var meters = DatabaseConnection.DbSettings.SettingsControllerManager.MeterControllers.GetAllMeters().Where(x =>
                        x.TestDate == reminderDay.Date).ToArray();

                    var inspectors = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons(PERSON_TYPES.Inspector);
                    // Tests come from the client database of the given controller, while meters
                    // and inspectors come from the shared settings database.
                    var tests = dbController.TestControllers.GetTests().ToArray();

                    for (int j = 0; j < meters.Length; j++)
                    {
                        for (int i = 0; i < tests.Length; i++)
                        {
                            Person inspector = inspectors.FirstOrDefault(x => x.Id == tests[i].InspectorId);

                            // A pair produces a mail only when the test used this meter and its
                            // InspectorId matches a known inspector. Tests without a matching
                            // inspector are skipped silently.
                            if (tests[i].MeterId == meters[j].Id && inspector != null)
                            {
                                string description = string.Empty;
                                // The body is the tree node's name, a space, and the test date in
                                // the current culture's default format.
                                description = dbController.TreeControllers.GetTreeById(tests[i].TreeId).Name + " " + tests[i].TestDate.ToString();

                                mails.Add(Tuple.Create(inspector.Email, description));
                            }
                        }
                    }
                }
            }

            return mails;
        }

        /// <summary>
        /// Funkcja odpowiadajaca za pokazywanie MessagePopupWindow przy otrzymaniu wiadomosci od serwera SMTP
        /// </summary>
        /// <param name="message"></param>
        private void DisplaySMTPExceptionMessage(string message)
        {
            // ShowDialog blocks until the user presses Ok, so the mail loop pauses while the popup
            // is open.
            MessagePopupWindow msg = new MessagePopupWindow(Resource.Warning, message, MESSAGE_POPUP_TYPES.Ok);
            msg.ShowDialog();
        }
    }
}
