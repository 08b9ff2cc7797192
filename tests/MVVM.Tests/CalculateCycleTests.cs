/*
 * Builds a client file with two devices. One has a TestInterval of 12 and an old DateOfNextTest;
 * the other has no details. A test is saved for each device, and BeginCalculateCycle runs for both
 * tests on one raw SQLite command. The device with an interval must end up with DateOfNextTest and
 * Date set one year after the test date. The other device must get no details.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Database;
using DataTypes;
using Domain.Client;
using Helpers;
using Xunit;

namespace MVVM.Tests
{
    public class CalculateCycleTests
    {
        [Fact]
        public void SavedTestSetsTheNextTestDateFromTheDeviceIntervalOnTheClientFile()
        {
            // A unique client file name keeps this run apart from other client files.
            Constants.ClientIdName = "CC_" + Guid.NewGuid().ToString("N") + Constants.ClientFileExtension;
            string file = Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName;
            try
            {
                int withInterval, withoutInterval, testId, otherTestId;
                using (var db = new DatabaseConnection())
                {
                    var cm = db.DbClient.ClientControllerManager;
                    int clientId = cm.TreeControllers.AddTree(new Tree { ShortName = "C", Name = "Client", Type = 0 });
                    withInterval = cm.TreeControllers.AddTree(new Tree { ShortName = "D1", Name = "Drill", ParentId = clientId, Type = 2 });
                    withoutInterval = cm.TreeControllers.AddTree(new Tree { ShortName = "D2", Name = "Saw", ParentId = clientId, Type = 2 });
                    cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { TreeId = withInterval, Key = "TestInterval", Value = "12" });
                    // This old value has to be replaced: the later Single check fails if a second
                    // DateOfNextTest row is added beside it.
                    cm.TreeDetailsControllers.AddTreeDetails(new TreeDetails { TreeId = withInterval, Key = "DateOfNextTest", Value = "2020-01-01" });
                    testId = cm.TestControllers.AddTest(new Test { TreeId = withInterval, TestDate = new DateTime(2026, 3, 15) });
                    otherTestId = cm.TestControllers.AddTest(new Test { TreeId = withoutInterval, TestDate = new DateTime(2026, 3, 15) });
                }

                // as SaveTestInDB: the test row is written, then the cycle is computed on the same command
                using (var connection = new SQLiteConnection("Data Source=" + file))
                {
                    connection.Open();
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        // TestDate 2026-03-15 with interval 12 is expected to give 2027-03-15.
                        new CalculateCycle().BeginCalculateCycle(command, testId, new DateTime(2026, 3, 15));
                        new CalculateCycle().BeginCalculateCycle(command, otherTestId, new DateTime(2026, 3, 15));
                        // Both calls must leave no parameters on the shared command, so a caller
                        // can go on using it.
                        Assert.Empty(command.Parameters);
                    }
                }

                using (var db = new DatabaseConnection())
                {
                    var details = db.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().ToList();
                    Assert.Equal("2027-03-15", details.Single(x => x.TreeId == withInterval && x.Key == "DateOfNextTest").Value);
                    Assert.Equal("2027-03-15", details.Single(x => x.TreeId == withInterval && x.Key == "Date").Value);
                    Assert.DoesNotContain(details, x => x.TreeId == withoutInterval);
                }
            }
            finally
            {
                DatabaseConnection.DisposeConnection();
                // Closing pooled SQLite connections releases the file so that it can be deleted.
                SQLiteConnection.ClearAllPools();
                if (File.Exists(file)) File.Delete(file);
            }
        }
    }
}
