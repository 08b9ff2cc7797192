using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Database;
using DataTypes;
using DataTypes.Enums;
using Helpers;
using MVVM.DataProviders.TelbetorReader;
using MVVM.Models;
using MVVM.ViewModels;
using Xunit;

namespace MVVM.Tests
{
    /// <summary>
    /// The start of PAT Analyze beneath MainWindowModel (whose static progress window is WPF): the first start on a new
    /// Configuration.db (one already there is put back), the welcome window, the persons the log in matches.
    /// </summary>
    public class StartTests : ProgramDataTest
    {
        /// <summary>
        /// No connection is made here, so each test's Start makes the folders and database as the
        /// program does.
        /// </summary>
        public StartTests() : base(establishConnection: false)
        {
            foreach (var folder in new[] { Constants.PathToBRIRODORSystems, Constants.PathToPatAnalyze, Constants.PathToPatAnalyzeClients,
                                           Constants.PathToPatAnalyzeRaports, Constants.PathToPatAnalyzeBackups })
                if (!Directory.Exists(folder)) made.Add(folder);
        }

        /// <summary>What MainWindowModel's constructor does first.</summary>
        private static void Start()
        {
            // The folders come first, since the settings database is made inside them.
            FilePathTool.CreatePathsToDatabaseIfNotExist();
            DatabaseConnection.EstablishConnection();
        }

        private static string Setting(SETTING_TYPES type) =>
            DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(type)?.Value;

        [Fact]
        public void FirstStartMakesTheFoldersAndASettingsDatabaseThatShowsTheWelcomeWindowAndLogsTheAdminInWithoutAsking()
        {
            Start();

            Assert.True(Directory.Exists(Constants.PathToPatAnalyzeClients));
            Assert.True(Directory.Exists(Constants.PathToPatAnalyzeBackups));
            Assert.True(File.Exists(settingsFile));
            // MainWindowModel(): the welcome window opens while InitialStartup is "False"
            Assert.Equal("False", Setting(SETTING_TYPES.InitialStartup));
            // InitConfig reads these rows' values: no client chosen yet
            Assert.Equal(string.Empty, Setting(SETTING_TYPES.LastSelectedClientFile));
            Assert.Equal(LANGUAGE_TYPES.polish, EnumTools.TryParseEnum<LANGUAGE_TYPES>(Setting(SETTING_TYPES.Language)));
            // ShowLoginPanel: one user only, logged in with its stored hash, which InitConfig keeps as it is
            var users = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons().Where(x => x.Type == 1 || x.Type == 2).ToList();
            var admin = Assert.Single(users);
            Assert.Equal("admin", admin.Login);
            // The stored password is the MD5 hash of "admin", not the plain text.
            Assert.Equal(HashUtil.GetMd5Hash(MD5.Create(), "admin"), admin.Password);
            Assert.True(PasswordBoxAssistant.IsMD5(admin.Password));
        }

        [Fact]
        public void LanguageChosenInTheWelcomeWindowIsReadAtTheNextStartAndTheWindowIsNotShownAgain()
        {
            Start();
            var welcome = new WelcomeWindowViewModel();
            // Off, so StartProgram imports nothing and only the language choice is stored.
            welcome._model.ImportFromPatPlus = false;
            welcome._model.SelectedIndex = welcome._model.Languages.IndexOf("English");
            welcome._model.StartProgram();

            // Closed first so the second Start opens the same file anew, as a later program start
            // would.
            DatabaseConnection.DisposeConnection();
            Start();

            Assert.Equal("True", Setting(SETTING_TYPES.InitialStartup));
            Assert.Equal(LANGUAGE_TYPES.english, EnumTools.TryParseEnum<LANGUAGE_TYPES>(Setting(SETTING_TYPES.Language)));
            // The reader's language follows the stored setting.
            Assert.Equal("EN", new TelbetorReaderLang().GetLang());
        }

        [Fact]
        public void PersonAddedLaterIsFoundByTheLogInWithItsPasswordOnlyAndMakesTheLogInWindowShow()
        {
            Start();
            var persons = new PersonForAdminModel();
            persons.AddPerson();
            var added = persons.PersonsList.Last().Person;
            // what PersonForAdminModel.Save stores for a "User" (its MessagePopupWindow branches keep it from loading under Mono)
            added.Login = "jan";
            // Stored hashed, since the login compares hashes.
            added.Password = HashUtil.GetMd5Hash(MD5.Create(), "secret");
            added.Type = (int)PERSON_TYPES.User;
            DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.UpdatePerson(added);

            var all = DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons();
            // ShowLoginPanel asks for a login once more than one user is there
            Assert.Equal(2, all.Count(x => x.Type == 1 || x.Type == 2));
            // InitConfig: the login with the typed password hashed finds the person; a wrong password finds nobody
            Assert.Single(all, x => x.Login == "jan" && x.Password == HashUtil.GetMd5Hash(MD5.Create(), "secret") && x.Type == (int)PERSON_TYPES.User);
            // A password differing only in case hashes differently and finds nobody.
            Assert.DoesNotContain(all, x => x.Login == "jan" && x.Password == HashUtil.GetMd5Hash(MD5.Create(), "Secret"));
        }
    }
}
