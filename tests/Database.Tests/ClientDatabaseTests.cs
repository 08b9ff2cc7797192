/*
 * Exercises the client database through three separate DatabaseConnection scopes on one new client
 * file. The first scope builds a client, location and device tree with device details, a test, a
 * test extension, a value and a value detail. The second reads every row back and changes the
 * device name and the test evaluation. The third checks that the changes survived a new
 * connection, then removes the device and expects only the client and location rows to remain.
 * Constants.ClientIdName is shared static state that picks the file, so it is set before any
 * connection opens and cleared afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using Xunit;

namespace Database.Tests
{
    public class ClientDatabaseTests
    {
        [Fact]
        public void NewClientFileStoresReadsUpdatesAndDeletesTheTreeWithItsTestsAndValues()
        {
            // A Guid in "N" form (32 hex digits) gives each run its own client file, so rows left
            // by another run cannot change the counts asserted below.
            Constants.ClientIdName = "T1_" + Guid.NewGuid().ToString("N") + Constants.ClientFileExtension;
            string file = Constants.PathToPatAnalyzeClients + "\\" + Constants.ClientIdName;
            // The ids are kept outside the first scope so that later scopes, on new connections,
            // can find the same rows.
            int clientId, deviceId, testId, valueId;
            try
            {
                using (var db = new DatabaseConnection())
                {
                    var cm = db.DbClient.ClientControllerManager;
                    var client = new Tree { ShortName = "T1", Name = "Client", ParentId = null, Type = 0 };
                    clientId = cm.TreeControllers.AddTree(client);
                    var location = new Tree { ShortName = "L1", Name = "Hall", ParentId = clientId, Type = 1 };
                    // The returned id is not kept; the next line reads location.Id, so the test
                    // relies on AddTree filling in Id on the object it is given.
                    cm.TreeControllers.AddTree(location);
                    var device = new Tree { ShortName = "D1", Name = "Drill", ParentId = location.Id, Type = 2 };
                    deviceId = cm.TreeControllers.AddTree(device);
                    cm.TreeDetailsControllers.AddTreeDetails(new List<TreeDetails>
                    {
                        new TreeDetails { TreeId = deviceId, Key = "DeviceModel", Value = "X1" },
                        new TreeDetails { TreeId = deviceId, Key = "DeviceSerialNumber", Value = "SN9" }
                    });
                    testId = cm.TestControllers.AddTest(new Test { TreeId = deviceId, Evaluation = (int)EVALUATION.Pass, Description = "yearly", TestDate = new DateTime(2024, 5, 6, 7, 8, 9) });
                    cm.TestExtensionsControllers.AddTestExtensions(new TestExtensions { TestId = testId, Key = "Note", Value = "ok" });
                    valueId = cm.ValueControllers.AddValue(new Value { TestId = testId, Type = (int)VALUE_TYPES.ValueRPE });
                    // This row goes straight into the set instead of through a controller, so the
                    // SaveChanges call below is what stores it.
                    db.DbClient.ValueDetails.Add(new ValueDetails { ValueId = valueId, Key = "VAL_RPE_RPE_Value", Value = "0.12" });
                    db.DbClient.SaveChanges();
                }
                // The database file must exist once the first connection has been disposed.
                Assert.True(File.Exists(file));

                using (var db = new DatabaseConnection())
                {
                    var cm = db.DbClient.ClientControllerManager;
                    Assert.Equal(new[] { "Hall" }, cm.TreeControllers.GetTrees().Where(x => x.ParentId == clientId).Select(x => x.Name).ToArray());
                    // The device was the last tree added, so it must be the last tree id, even
                    // though the location came after the client.
                    Assert.Equal(deviceId, cm.TreeControllers.GetLastTreeId());
                    Assert.Equal("SN9", cm.TreeDetailsControllers.GetTreeDetails().Single(x => x.TreeId == deviceId && x.Key == "DeviceSerialNumber").Value);
                    Test test = cm.TestControllers.GetTests().Single(x => x.TreeId == deviceId);
                    Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), test.TestDate);
                    Assert.Equal("ok", cm.TestExtensionsControllers.GetTestExtensions().Single(x => x.TestId == testId).Value);
                    Assert.Equal("0.12", cm.ValueDetailsControllers.GetValueDetails().Single(x => x.ValueId == valueId).Value);

                    // These changes are only checked in the next scope, on a new connection, so
                    // they must be saved to the file and not only held in memory.
                    Tree device = cm.TreeControllers.GetTreeById(deviceId);
                    device.Name = "Drill 2";
                    cm.TreeControllers.UpdateTree(device);
                    test.Evaluation = (int)EVALUATION.Fail;
                    cm.TestControllers.UpdateTest(test);
                }

                using (var db = new DatabaseConnection())
                {
                    var cm = db.DbClient.ClientControllerManager;
                    Assert.Equal("Drill 2", cm.TreeControllers.GetTreeById(deviceId).Name);
                    Assert.Equal((int)EVALUATION.Fail, cm.TestControllers.GetTestById(testId).Evaluation);

                    // Removing the device must take its details, tests, test extensions, values
                    // and value details with it. The client and the location stay, which gives the
                    // count of 2.
                    cm.TreeControllers.RemoveTree(cm.TreeControllers.GetTreeById(deviceId));
                    Assert.Equal(2, cm.TreeControllers.GetTrees().Count());
                    Assert.False(db.DbClient.TreeDetails.Any());
                    Assert.False(db.DbClient.Test.Any());
                    Assert.False(db.DbClient.TestExtensions.Any());
                    Assert.False(db.DbClient.Value.Any());
                    Assert.False(db.DbClient.ValueDetails.Any());
                }
            }
            finally
            {
                // Deleting the file and setting the name back to null in finally keeps a failed
                // run from leaving its file selected for other tests.
                File.Delete(file);
                Constants.ClientIdName = null;
            }
        }
    }
}
