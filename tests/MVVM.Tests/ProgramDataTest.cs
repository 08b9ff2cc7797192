using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Database;
using DataTypes;
using DataTypes.Enums;
using Domain.Client;

namespace MVVM.Tests
{
    /// <summary>
    /// What the tests on the program's data share: the program's Configuration.db is moved aside (a new one is made by
    /// EstablishConnection, unless the test starts the program itself) and put back afterwards, the open client file's name is
    /// restored, and everything listed as made is removed (files and folders, the last made first).
    /// </summary>
    public abstract class ProgramDataTest : IDisposable
    {
        /// <summary>
        /// The configuration database shared by the program and these tests; Dispose always deletes
        /// it and then puts back the copy that was moved aside.
        /// </summary>
        protected readonly string settingsFile = Constants.PathToPatAnalyze + "\\\\Configuration.db";
        private readonly string keptSettings;
        private readonly string clientIdName = Constants.ClientIdName;
        protected readonly List<string> made = new List<string>();

        protected ProgramDataTest(bool establishConnection = true)
        {
            // A new GUID per instance gives the moved-aside copy a name no other run can hold, so
            // File.Move never finds its target already there.
            keptSettings = settingsFile + "." + Guid.NewGuid().ToString("N");
            if (File.Exists(settingsFile))
                File.Move(settingsFile, keptSettings);
            if (establishConnection)
                DatabaseConnection.EstablishConnection();
        }

        public virtual void Dispose()
        {
            // The connection is closed, pools cleared and finalizers run before anything is
            // deleted, so no handle on a database file stays open when File.Delete and
            // Directory.Delete reach it.
            DatabaseConnection.DisposeConnection();
            SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Reversed so the last made is removed first, e.g. a link inside a folder before the
            // folder. The settings file is appended after the list and goes last.
            made.Reverse();
            foreach (var path in made.Concat(new[] { settingsFile }))
            {
                // A listed path may be a file or a folder, so both are tried; a path already gone
                // is skipped.
                if (File.Exists(path)) File.Delete(path);
                if (Directory.Exists(path)) Directory.Delete(path, true);
            }
            // Put back only when the constructor moved one aside; the settings file was just
            // deleted, so the move has a free name.
            if (File.Exists(keptSettings))
                File.Move(keptSettings, settingsFile);
            // ClientIdName is static, and NewClientFile changes it, so the next test would
            // otherwise open this test's client file.
            Constants.ClientIdName = clientIdName;
        }

        protected static DataTable Query(string file, string sql)
        {
            var table = new DataTable();
            // A connection of its own per call, disposed at once, so the file is not held open
            // when Dispose removes it.
            using (var connection = new SQLiteConnection("Data Source=" + file, true))
            using (var adapter = new SQLiteDataAdapter(sql, connection))
                adapter.Fill(table);
            return table;
        }

        protected static void Execute(string file, params string[] sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file, true))
            {
                connection.Open();
                foreach (var statement in sql)
                    using (var command = new SQLiteCommand(statement, connection))
                        command.ExecuteNonQuery();
            }
        }

        protected string Made(string path)
        {
            // Registers the path for removal in Dispose and returns it unchanged, so the call can
            // wrap a path inline.
            made.Add(path);
            return path;
        }

        /// <summary>The open client file.</summary>
        protected string ClientFile => Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName;

        /// <summary>Makes a new client file, named from <paramref name="shortName"/>, the open one (the program makes it on the first connection); returns its path.</summary>
        protected string NewClientFile(string shortName)
        {
            // The GUID keeps each test's client file apart from any other, even with the same
            // short name.
            Constants.ClientIdName = shortName + "_" + Guid.NewGuid().ToString("N") + Constants.ClientFileExtension;
            return Made(ClientFile);
        }

        /// <summary>A new client file holding a client "K1" with one device, with the details given, right beneath it; returns the device.</summary>
        protected Tree NewClientWithDevice(string shortName, string deviceShortName, string deviceName, params (string Key, string Value)[] deviceDetails)
        {
            NewClientFile(shortName);
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                int client = cm.TreeControllers.AddTree(new Tree { ShortName = "K1", Name = "Client", Type = (int)TREE_TYPES.Client });
                int device = cm.TreeControllers.AddTree(new Tree { ShortName = deviceShortName, Name = deviceName, ParentId = client, Type = (int)TREE_TYPES.Device });
                foreach (var (key, value) in deviceDetails)
                    cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { TreeId = device, Key = key, Value = value });
                return cm.TreeControllers.GetTrees().Single(x => x.Id == device);
            }
        }
    }
}
