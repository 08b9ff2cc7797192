/*
 * Runs the jobs of the settings windows through their models and controllers, then checks what was
 * stored or read back. NewClient builds client files with one device per given next-test date and
 * links each file into the clients folder, which the schedule and notification tests rely on.
 * Backups run in a temporary folder tree. The notification test serves one SMTP session on a
 * loopback port and checks the mail it records. Every path put in made is deleted by the base
 * class's Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Database;
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using Domain.Settings;
using MVVM.Backups;
using MVVM.Models;
using MVVM.SMTP;
using Xunit;

namespace MVVM.Tests
{
    /// <summary>
    /// The jobs of the settings windows (meters, persons, account, settings, backups, schedule) through their models, on a new
    /// Configuration.db (one already there is put back) and client files the tests make; everything made is removed afterwards.
    /// Steps that show a MessagePopupWindow (a WPF window, which can't load under Mono) are left to the program.
    /// </summary>
    public class SettingsJobTests : ProgramDataTest
    {
        /// <summary>
        /// The settings database's controllers, on the connection the base constructor established.
        /// </summary>
        private static Database.Controllers.SettingsControllerManager Settings => DatabaseConnection.DbSettings.SettingsControllerManager;

        /// <summary>
        /// Returns the stored value of a setting, or null when no setting of that type exists.
        /// </summary>
        private static string Setting(SETTING_TYPES key) => Settings.SettingControllers.GetSettingByType(key)?.Value;

        /// <summary>
        /// A client file with one device per next-test date (none: an empty one), each tested once; it is also listed in the clients folder the schedule
        /// and the notifications walk (under Mono the program's folder path is a plain name in /usr, so the folder is made with
        /// that name and holds a link to the file the program opens).
        /// </summary>
        private int[] NewClient(string shortName, params DateTime?[] nextTests)
        {
            // Each call makes another client file the open one, so the file from the last
            // NewClient call stays open afterwards.
            string file = NewClientFile(shortName);
            var devices = new List<int>();
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                int client = cm.TreeControllers.AddTree(new Tree { ShortName = shortName, Name = "Client " + shortName, Type = (int)TREE_TYPES.Client });
                int location = cm.TreeControllers.AddTree(new Tree { ShortName = "L1", Name = "Hall", ParentId = client, Type = (int)TREE_TYPES.Localization });
                for (int i = 0; i < nextTests.Length; i++)
                {
                    int device = cm.TreeControllers.AddTree(new Tree { ShortName = "D" + i, Name = shortName + " device " + i, ParentId = location, Type = (int)TREE_TYPES.Device });
                    // A device without a date gets an empty DateOfNextTest.
                    cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { TreeId = device, Key = "DateOfNextTest", Value = nextTests[i]?.ToString(Constants.DateFormat) ?? "" });
                    // Each device's single passing test is dated one year before its next-test
                    // date, or one year before today when it has none.
                    cm.TestControllers.AddTest(new Test { TreeId = device, Evaluation = (int)EVALUATION.Pass, TestDate = (nextTests[i] ?? DateTime.Today).AddYears(-1) });
                    devices.Add(device);
                }
            }
            // A clients folder made here goes to the front of made; Dispose reverses the list, so
            // the folder is deleted last, after the links inside it.
            if (!Directory.Exists(Constants.PathToPatAnalyzeClients))
                made.Insert(0, Directory.CreateDirectory(Constants.PathToPatAnalyzeClients).FullName);
            string link = Path.Combine(Constants.PathToPatAnalyzeClients, Constants.ClientIdName);
            if (!File.Exists(link))
            {
                // The link is made with the ln command and waited for, so it exists before the
                // models read the folder. It is listed in made for removal, while a link that was
                // already there is left alone.
                Process.Start(new ProcessStartInfo("ln", "-s \"" + file + "\" \"" + link + "\"") { UseShellExecute = false }).WaitForExit();
                made.Add(link);
            }
            return devices.ToArray();
        }

        [Fact]
        public void MeterAddedListedAndDeletedWithStatusOne()
        {
            var model = new MeterModel();
            model.AddMeter();
            model.AddMeter();
            Assert.Equal(2, Settings.MeterControllers.GetAllMeters().Count);

            // Deleting marks the selected meter with Status 1 and keeps its row. The model's list
            // is reloaded without it, so MeterList[0] is afterwards the other meter, which is also
            // the only one a new model lists.
            model.SelectedItem = model.MeterList[0];
            model.DeleteMeter();

            var deleted = Settings.MeterControllers.GetAllMeters().Single(x => x.Id == model.SelectedItem.Id);
            Assert.Equal(1, deleted.Status);
            Assert.Equal(new[] { model.MeterList[0].Id }, new MeterModel().MeterList.Select(x => x.Id));
        }

        [Fact]
        public void UserInspectorAndContactPersonAddedToTheirOwnLists()
        {
            // The admin model's AddPerson adds a new row. The user goes straight through the
            // controller, and the inspector with Status 1 must be left out of the inspectors'
            // list.
            new PersonForAdminModel().AddPerson();
            Settings.PersonControllers.AddPerson(new Person { Name = "user", Login = "user", Type = (int)PERSON_TYPES.User });
            new PersonForNormalUsersModel(PERSON_TYPES.Inspector).AddPerson();
            new PersonForNormalUsersModel(PERSON_TYPES.Person).AddPerson();
            Settings.PersonControllers.AddPerson(new Person { Name = "gone", Type = (int)PERSON_TYPES.Inspector, Status = 1 });

            var inspectors = new PersonForNormalUsersModel(PERSON_TYPES.Inspector).PersonsList;
            var contacts = new PersonForNormalUsersModel(PERSON_TYPES.Person).PersonsList;

            Assert.Equal((int)PERSON_TYPES.Inspector, Assert.Single(inspectors).Person.Type);
            Assert.NotEqual(default(DateTime), inspectors[0].Person.TermOfValidity);
            Assert.Equal((int)PERSON_TYPES.Person, Assert.Single(contacts).Person.Type);
            // the users' list shows the type as the index of its choice: 0 = admin (the seeded admin and a new row), 1 = user
            var users = new PersonForAdminModel().PersonsList;
            Assert.Equal(new[] { "admin", "", "user" }, users.Select(x => x.Person.Login));
            Assert.Equal(new[] { 0, 0, 1 }, users.Select(x => x.Person.Type));
            // Six rows in all: the seeded admin, the new admin-list row, the user, the inspector,
            // the contact person, and the Status 1 inspector, which is counted here though hidden
            // from the lists.
            Assert.Equal(6, Settings.PersonControllers.GetAllPersons(PERSON_TYPES.ALL).Count);
        }

        [Fact]
        public void HeadingSavedIsReadBackAndByTheReportsUnderTheirKeys()
        {
            var model = new HeadingModel();
            // Index 0 of RaportName is stored under GeneralRaportName and index 4 under
            // PatRaport2Name; index 3 of RaportNumbering is stored under NumberPatRaport. The
            // untouched entries read back empty.
            model.RaportName[0].Value = "General heading";
            model.RaportName[4].Value = "PAT II heading";
            model.RaportNumbering[3].Value = "41";
            model.NumberingRaports = true;
            model.Save();

            var read = new HeadingModel();
            Assert.Equal(new[] { "General heading", "", "", "", "PAT II heading" }, read.RaportName.Select(x => x.Value));
            Assert.Equal("41", read.RaportNumbering[3].Value);
            Assert.True(read.NumberingRaports);
            Assert.Equal("General heading", Setting(SETTING_TYPES.GeneralRaportName));
            Assert.Equal("PAT II heading", Setting(SETTING_TYPES.PatRaport2Name));
            Assert.Equal("41", Setting(SETTING_TYPES.NumberPatRaport));
            // The numbering flag is stored as bool.TrueString, "True".
            Assert.Equal(bool.TrueString, Setting(SETTING_TYPES.RaportNumbering));
        }

        [Fact]
        public void BackupThenRestoreBringsBackAChangedClientFile()
        {
            string root = Path.Combine(Path.GetTempPath(), "settingsjob_" + Guid.NewGuid().ToString("N"));
            // The temporary root is listed in made, so Dispose deletes the whole tree.
            made.Add(root);
            string data = Path.Combine(root, "PatAnalyze");
            string backups = Path.Combine(root, "PatAnalyzeBackups");
            string client = Path.Combine(data, "PatAnalyzeClients", "C1_1.patdb");
            Directory.CreateDirectory(Path.GetDirectoryName(client));
            File.WriteAllText(Path.Combine(data, "Configuration.db"), "settings");
            File.WriteAllText(client, "client as backed up");

            // Each AutomaticBackup construction backs data up into backups; after the second one
            // the folder still holds a single file.
            new AutomaticBackup(data, backups);
            string backup = Assert.Single(Directory.GetFiles(backups, AutomaticBackup.FilePrefix + "*.cpadb"));
            new AutomaticBackup(data, backups);
            Assert.Single(Directory.GetFiles(backups));

            File.WriteAllText(client, "client changed");
            // MainWindowModel.RestoreDB: the data folder is deleted and the chosen backup unzipped in its place
            Directory.Delete(data, true);
            // The unzip must report success and bring back both the client file and
            // Configuration.db with their backed-up contents.
            Assert.True(Helpers.ZipFileController.UnZipFile(backup, data));

            Assert.Equal("client as backed up", File.ReadAllText(client));
            Assert.Equal("settings", File.ReadAllText(Path.Combine(data, "Configuration.db")));
        }

        [Fact]
        public void ScheduleListsTheDevicesDueInTheRangeForTheOpenClientOrAllClients()
        {
            DateTime today = DateTime.Today;
            // S1 has devices due in 9 and 40 days; S2 has one due in 5 days, one overdue by 1 day
            // and one with no date. S2, made last, is the open client.
            NewClient("S1", today.AddDays(9), today.AddDays(40));
            NewClient("S2", today.AddDays(5), today.AddDays(-1), null);
            string open = Constants.ClientIdName;

            var model = new ScheduleModel();
            // A new model has no rows until GenerateSchedule runs.
            Assert.Empty(model.ScheduleList);
            model.StartDate = today;
            model.EndDate = today.AddDays(10);

            // With the range today to today + 10, only the open client's device due in 5 days is
            // listed; the overdue and the undated device are not. IdDevice carries the device's
            // name.
            Assert.Equal(new[] { "S2 device 0" }, model.GenerateSchedule().Select(x => x.IdDevice));
            // Listing must leave the open client unchanged.
            Assert.Equal(open, Constants.ClientIdName);

            model.ShowAllClient = true;
            var all = model.GenerateSchedule();
            // With all clients, S2's device due in 5 days comes before S1's due in 9, and S1's
            // device due in 40 days is out of range. Rows carry the client's short name and a
            // localization path of short names.
            Assert.Equal(new[] { "S2 device 0", "S1 device 0" }, all.Select(x => x.IdDevice));
            Assert.Equal(new[] { "S2", "S1" }, all.Select(x => x.IdClient));
            Assert.Equal("S1/L1/D0", all[1].Localization);
            Assert.Equal(today.AddDays(9).ToString(Constants.DateFormat), all[1].NextTestDate);
            Assert.Equal(open, Constants.ClientIdName);

            Constants.ClientIdName = null; // no client open: all are listed, and none is open afterwards
            Assert.Equal(2, model.GenerateSchedule().Count);
            Assert.Null(Constants.ClientIdName);
        }

        [Fact]
        public void NotificationIsMailedThroughTheConfiguredServerToTheInspector()
        {
            // the SMTP settings under the keys SMTPModel.Ok writes (SMTPModel itself holds WPF brushes), pointing at a listener here
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // below.
            listener.Start();
            try
            {
                // The server is accepting before the settings are written and the notification
                // runs.
                var mail = ReceiveOneMail(listener);
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                // The settings are saved under the keys the mail job reads. DayBeforeReminder is
                // 3, the same number of days ahead as the meter's date below.
                foreach (var setting in new Dictionary<string, string> { { "ServerEmail", "127.0.0.1" }, { "ServerPort", port.ToString() },
                    { "EmailLogin", "pat@example.com" }, { "EmailPass", "secret" }, { "DayBeforeReminder", "3" } })
                    new CustomControls.SettingController().SaveUpdateSetting(new Setting { Key = setting.Key, Value = setting.Value });
                int meter = Settings.MeterControllers.AddMeter(new Meter { SerialNo = "M1", Name = "PAT", TestDate = DateTime.Today.AddDays(3) });
                int inspector = Settings.PersonControllers.AddPerson(new Person { Name = "Jan", Email = "jan@example.com", Type = (int)PERSON_TYPES.Inspector });
                int device = NewClient("N1", DateTime.Today.AddDays(30))[0];
                using (var db = new DatabaseConnection())
                    db.DbClient.ClientControllerManager.TestControllers.AddTest(new Test { TreeId = device, MeterId = meter, InspectorId = inspector, TestDate = new DateTime(2024, 6, 7) });

                new ScheduleModel().SendNotifications();

                // Wait caps the test at 20 seconds; Result is then the recorded commands and
                // message lines.
                Assert.True(mail.Wait(TimeSpan.FromSeconds(20)), "no mail reached the listener");
                Assert.Contains("RCPT TO:<jan@example.com>", mail.Result);
                // The message must carry the device name followed by the test's date in the
                // current culture's default DateTime text.
                Assert.Contains("N1 device 0 " + new DateTime(2024, 6, 7), mail.Result);
            }
            finally
            {
                // Stopping in finally frees the port whether the test passes or fails.
                listener.Stop();
            }
        }

        /// <summary>A tiny SMTP server for one mail: the commands and the message text it was sent.</summary>
        private static Task<string> ReceiveOneMail(TcpListener listener)
        {
            // Runs on a pool thread, serves exactly one connection and returns everything received
            // on it.
            return Task.Run(() =>
            {
                var received = new StringBuilder();
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                using (var reader = new StreamReader(stream, Encoding.ASCII))
                using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    // A read waiting over 20 seconds fails instead of blocking forever, which ends
                    // the task.
                    client.ReceiveTimeout = 20000;
                    // The server greets first, as SMTP requires, before reading the client's first
                    // command.
                    writer.WriteLine("220 localhost");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        received.AppendLine(line);
                        // Commands are upper-cased only for matching; lines are recorded as sent.
                        string command = line.ToUpperInvariant();
                        if (command.StartsWith("EHLO") || command.StartsWith("HELO")) writer.WriteLine("250 localhost");
                        else if (command.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 go on");
                            // After DATA, lines are recorded up to the lone "." that ends the
                            // message, and the reply then accepts it.
                            while ((line = reader.ReadLine()) != null && line != ".")
                                received.AppendLine(line);
                            writer.WriteLine("250 queued");
                        }
                        else if (command.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                        else writer.WriteLine("250 ok");
                    }
                }
                return received.ToString();
            });
        }
    }
}
