using Dapper;
using Database.Controllers;
using Database.Controllers.Settings;
using DataTypes.Enums;

namespace Database.Contexts
{
    /// <summary>
    /// Baza ustawień Configuration.db (osoby, mierniki, ustawienia); przy pierwszym użyciu tworzy tabele i wiersze startowe
    /// </summary>
    public class SettingsDb
    {
        private const string CreateTables =
            "CREATE TABLE Person (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name text, PhoneNumber text, Status int DEFAULT 0, Email text, Type int DEFAULT 0, Login text, Password text, Address text, PermissionsNumber text, TermOfValidity datetime, Attachment text);" +
            "CREATE TABLE Meter (Id INTEGER PRIMARY KEY AUTOINCREMENT, SerialNo text, Type int DEFAULT 0, Status int DEFAULT 0, Name text, Cycle int DEFAULT 0, TestDate datetime);" +
            "CREATE TABLE Setting (Id INTEGER PRIMARY KEY AUTOINCREMENT, Key text UNIQUE, Value text);";

        public SettingsDb()
        {
            using (var connection = ConnectionFactory.GetConnection())
            {
                if (connection.ExecuteScalar<long>("select count(*) from sqlite_master where type = 'table' and name = 'Setting'") == 0)
                {
                    connection.Execute(CreateTables);
                    connection.Execute("insert into Person(Name,Status,Type,Login,Password) values('admin',0,@Type,'admin','21232f297a57a5a743894a0e4a801fc3')", new { Type = (int)PERSON_TYPES.Admin });
                    connection.Execute("insert into Setting(Key,Value) values(@Key,@Value)", new[]
                    {
                        new { Key = SETTING_TYPES.LastSelectedClientFile.ToString(), Value = string.Empty },
                        new { Key = SETTING_TYPES.InitialStartup.ToString(), Value = bool.FalseString },
                        new { Key = SETTING_TYPES.Language.ToString(), Value = LANGUAGE_TYPES.polish.ToString() }
                    });
                }
            }
            SettingsControllerManager = new SettingsControllerManager();
        }

        public SettingsControllerManager SettingsControllerManager { get; set; }
    }
}
