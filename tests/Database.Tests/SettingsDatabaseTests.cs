/*
 * xUnit makes a new instance of this class for each test. The constructor and Dispose therefore
 * wrap every test: the constructor moves any existing Configuration.db aside and opens a
 * connection that is expected to create a new database, and Dispose closes the connection, deletes
 * that database and moves the old file back. The first test checks the rows a new database starts
 * with, and that reopening it does not add them again. The second adds, reads and updates persons,
 * meters and settings through the settings controllers.
 */
using System;
using System.IO;
using System.Linq;
using DataTypes;
using DataTypes.Enums;
using Domain.Settings;
using Xunit;

namespace Database.Tests
{
    // each test starts on a new Configuration.db; one already there is put back afterwards
    public class SettingsDatabaseTests : IDisposable
    {
        private readonly string file = Constants.PathToPatAnalyze + "\\\\Configuration.db";
        /// <summary>
        /// The name the existing database is moved to; the Guid keeps it from clashing with another
        /// file beside it.
        /// </summary>
        private readonly string kept;

        public SettingsDatabaseTests()
        {
            kept = file + "." + Guid.NewGuid().ToString("N");
            if (File.Exists(file))
                File.Move(file, kept);
            DatabaseConnection.EstablishConnection();
        }

        public void Dispose()
        {
            // The connection is closed before the delete so that the database file is no longer
            // open when it is removed.
            DatabaseConnection.DisposeConnection();
            File.Delete(file);
            // The kept file exists only when a database was there before the test started.
            if (File.Exists(kept))
                File.Move(kept, file);
        }

        [Fact]
        public void NewConfigurationDbHoldsTheAdminLoginAndTheStartSettings()
        {
            Assert.True(File.Exists(file));
            var manager = DatabaseConnection.DbSettings.SettingsControllerManager;
            // Single requires exactly one person with this login and this stored password value.
            Person admin = manager.PersonControllers.GetAllPersons().Single(x => x.Login == "admin" && x.Password == "21116c86a1014b6bfdd29734201ca434");
            Assert.Equal((int)PERSON_TYPES.Admin, admin.Type);
            Assert.Equal(string.Empty, manager.SettingControllers.GetSettingByType(SETTING_TYPES.LastSelectedClientFile).Value);
            Assert.Equal(bool.FalseString, manager.SettingControllers.GetSettingByType(SETTING_TYPES.InitialStartup).Value);
            Assert.Equal(LANGUAGE_TYPES.polish.ToString(), manager.SettingControllers.GetSettingByType(SETTING_TYPES.Language).Value);

            // Reopening on the database just created must not seed it a second time, so exactly
            // one person remains.
            DatabaseConnection.DisposeConnection();
            DatabaseConnection.EstablishConnection();
            Assert.Single(DatabaseConnection.DbSettings.SettingsControllerManager.PersonControllers.GetAllPersons());
        }

        [Fact]
        public void PersonsMetersAndSettingsAreAddedReadAndUpdated()
        {
            var manager = DatabaseConnection.DbSettings.SettingsControllerManager;

            int personId = manager.PersonControllers.AddPerson(new Person { Name = "Jan", Type = (int)PERSON_TYPES.Inspector, TermOfValidity = new DateTime(2030, 1, 2) });
            Person person = manager.PersonControllers.GetPersonById(personId, PERSON_TYPES.Inspector);
            Assert.Equal(new DateTime(2030, 1, 2), person.TermOfValidity);
            person.PhoneNumber = "123";
            Assert.True(manager.PersonControllers.UpdatePerson(person));
            Assert.Equal("123", manager.PersonControllers.GetPersonByNameAndType("Jan", PERSON_TYPES.Inspector).PhoneNumber);
            // The lookup filters on type as well as id, so Jan's id asked for as Admin gives null.
            Assert.Null(manager.PersonControllers.GetPersonById(personId, PERSON_TYPES.Admin));
            // Two persons: the seeded admin and Jan.
            Assert.Equal(2, manager.PersonControllers.GetAllPersons().Count);
            Assert.Single(manager.PersonControllers.GetAllPersons(PERSON_TYPES.Inspector));

            int meterId = manager.MeterControllers.AddMeter(new Meter { SerialNo = "SN1", Name = "PAT", Cycle = 12, TestDate = new DateTime(2024, 3, 4) });
            Meter meter = manager.MeterControllers.GetMeterBySerialNo("SN1");
            Assert.Equal(meterId, meter.Id);
            meter.Cycle = 6;
            Assert.True(manager.MeterControllers.UpdateMeter(meter));
            Assert.Equal(6, manager.MeterControllers.GetMeterById(meterId).Cycle);

            // MarginTop is not among the start settings, so nothing is found before it is added.
            Assert.Null(manager.SettingControllers.GetSettingByType(SETTING_TYPES.MarginTop));
            manager.SettingControllers.AddSetting(new Setting { Key = SETTING_TYPES.MarginTop.ToString(), Value = "10" });
            Assert.Equal("10", manager.SettingControllers.GetSettingByType(SETTING_TYPES.MarginTop).Value);
            // The row is found by Key: the new Setting has no Id, yet it updates the stored row.
            Assert.True(manager.SettingControllers.UpdateSettingByName(new Setting { Key = SETTING_TYPES.MarginTop.ToString(), Value = "12" }));
            Setting setting = manager.SettingControllers.GetSettingByType(SETTING_TYPES.MarginTop);
            Assert.Equal("12", setting.Value);
            setting.Value = "14";
            Assert.True(manager.SettingControllers.UpdateSetting(setting));
            Assert.Equal("14", manager.SettingControllers.GetSettingById(setting.Id).Value);
        }
    }
}
