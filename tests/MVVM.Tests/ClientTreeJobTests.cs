/*
 * Exercises the client-tree jobs against real client files. Each test builds a client through
 * NewClient: two locations, with one device in each. It then drives a window model (moving,
 * merging, searching) or a validation rule and checks what lands in the client database. NewClient
 * leaves its new file active, so later DatabaseConnection calls and Stored read that file. Tests
 * that list the client folder call ListInClientFolder after creating each client, because under
 * Mono the program's listings look at a different path than the one it writes to. Dispose removes
 * the client folder only if these tests created it and it has ended up empty.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Database;
using DataTypes;
using DataTypes.Enums;
using DataTypes.EventsArgs;
using Domain.Client;
using MVVM.Dictionary;
using MVVM.Event;
using MVVM.Managers;
using MVVM.Models;
using MVVM.Validations;
using Xunit;

namespace MVVM.Tests
{
    /// <summary>
    /// Clients and the tree on client files the tests make and a new Configuration.db (one already there is put back).
    /// The jobs' window models that need MainWindowModel or a message window (WPF) don't load under Mono; these tests go through
    /// the models and rules of those jobs that do.
    /// </summary>
    public class ClientTreeJobTests : ProgramDataTest
    {
        /// <summary>
        /// Set only when ListInClientFolder had to create the client folder, so Dispose never
        /// deletes a folder that existed before the tests.
        /// </summary>
        private bool madeClientFolder;

        public override void Dispose()
        {
            base.Dispose();
            // base.Dispose runs first, so whatever the base class removes is gone before the
            // folder is checked; a folder that still holds any entry is kept.
            if (madeClientFolder && !Directory.EnumerateFileSystemEntries(Constants.PathToPatAnalyzeClients).Any())
                Directory.Delete(Constants.PathToPatAnalyzeClients);
        }

        /// <summary>A client file (client, two locations, a device in each with one test) made active; returns the trees by short name.</summary>
        private Dictionary<string, Tree> NewClient(string clientId, string deviceName, string deviceId)
        {
            // Creates and activates the empty client file; every tree below is added to it through
            // the connection opened next.
            NewClientFile(clientId);
            using (var db = new DatabaseConnection())
            {
                var cm = db.DbClient.ClientControllerManager;
                var client = new Tree { ShortName = clientId, Name = "Client " + clientId, Type = (int)TREE_TYPES.Client };
                // AddTree is relied on to fill client.Id, since the locations use it as ParentId;
                // for the same reason the locations are added before the devices that hang under
                // them.
                cm.TreeControllers.AddTree(client);
                var hall = new Tree { ShortName = "Obi00001", Name = "Hall", ParentId = client.Id, Type = (int)TREE_TYPES.Localization };
                var store = new Tree { ShortName = "Obi00002", Name = "Store", ParentId = client.Id, Type = (int)TREE_TYPES.Localization };
                cm.TreeControllers.AddTree(new List<Tree> { hall, store });
                var device = new Tree { ShortName = deviceId, Name = deviceName, ParentId = hall.Id, Type = (int)TREE_TYPES.Device };
                var other = new Tree { ShortName = "Urz00009", Name = "Lamp", ParentId = store.Id, Type = (int)TREE_TYPES.Device };
                cm.TreeControllers.AddTree(new List<Tree> { device, other });
                // Each device gets one test, told apart by Description; the merge test uses this
                // to see the drill's test end up on the lamp.
                cm.TestControllers.AddTest(new Test { TreeId = device.Id, TestDate = DateTime.Now, Description = "yearly" });
                cm.TestControllers.AddTest(new Test { TreeId = other.Id, TestDate = DateTime.Now, Description = "first" });
                // Keyed by ShortName, so callers pick the lamp as trees["Urz00009"]; ToDictionary
                // throws if deviceId repeats one of the fixed short names.
                return new[] { client, hall, store, device, other }.ToDictionary(t => t.ShortName);
            }
        }

        /// <summary>
        /// Under Mono the program's "\\"-joined client file is one entry of /usr, while its listings of the client folder look inside
        /// a folder of that name: the file is listed there too (on Windows both are the same file).
        /// </summary>
        private void ListInClientFolder(string clientFileName)
        {
            // The path as the program builds it, joined with a backslash whatever the platform.
            string file = Constants.PathToPatAnalyzeClients + "\\" + clientFileName;
            string listed = Path.Combine(Constants.PathToPatAnalyzeClients, clientFileName);
            // On Windows both strings are the same path, and nothing needs copying.
            if (listed == file)
                return;
            if (!Directory.Exists(Constants.PathToPatAnalyzeClients))
                madeClientFolder = Directory.CreateDirectory(Constants.PathToPatAnalyzeClients).Exists;
            // Clears pooled SQLite connections so none is still attached to the client file while
            // it is copied.
            SQLiteConnection.ClearAllPools();
            File.Copy(file, listed);
            // Added to made with the other files this test made.
            made.Add(listed);
        }

        /// <summary>
        /// Reads a tree back through a fresh connection, so the check sees what was written to the
        /// database rather than the Tree object the model changed.
        /// </summary>
        private static Tree Stored(int id)
        {
            using (var db = new DatabaseConnection())
                return db.DbClient.ClientControllerManager.TreeControllers.GetTreeById(id);
        }

        [Fact]
        public void NewClientDetailsAndEditedDetailsAreStoredUnderTheKeysTheyAreReadBackBy()
        {
            // AddClientModel.Ok stores rows 2.. of its form under TreeDetailsStrToEnumDictionary(name)
            var form = new AddClientModel().DetailsList;
            // From the third row on, the form's keys must map through
            // TreeDetailsStrToEnumDictionary to exactly these five keys, in this order.
            Assert.Equal(new[] { "Address", "City", "ZipCode", "PhoneNumber", "Email" },
                form.Skip(2).Select(d => TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(d.Key)));

            // EditTreeElementModel and TestInformationModel name a stored detail by GetTreeDetailName; Ok saves it back by its name
            foreach (var key in new[] { "Address", "City", "ZipCode", "PhoneNumber", "Email", "Country", "Description", "ContactPerson",
                "Manufacturer", "Model", "SerialNumber", "MadeYear", "DeviceClass", "TestInterval", "AutoTestMethod", "Date", "DateOfNextTest" })
                Assert.Equal(key, TreeDetailsDictionary.TreeDetailsStrToEnumDictionary(TreeDetailsDictionary.GetTreeDetailName((int)TREE_TYPES.Device, key)));
        }

        [Fact]
        public void ClientIdAlreadyInTheClientFolderIsFoundSoTheNewClientIsRefused()
        {
            // Makes K0100 the only client whose file is listed in the client folder.
            NewClient("K0100", "Drill", "Urz00001");
            ListInClientFolder(Constants.ClientIdName);

            var manager = new ClientIdManager();
            // Scans the client folder; GetPath below is read only after this scan.
            manager.ExistedClientIdInDirectory();

            Assert.False(string.IsNullOrEmpty(manager.GetPath("K0100")));
            // An id with no file gives an empty string rather than null.
            Assert.Equal(string.Empty, manager.GetPath("K0101"));
        }

        [Fact]
        public void ClientIdIsRefusedWhenEmptyLongerThanFourteenOrHoldingASlash()
        {
            // ExamineShortName takes a length and ExamineNotAllowedCharacter a string, and both
            // return true when the value is refused: 0 and 15 characters are refused, 14 are
            // accepted.
            var validation = new FieldValidationExtension(); // the id checks ClientFieldValidation makes
            Assert.True(validation.ExamineShortName("".Length));
            Assert.True(validation.ExamineShortName("K0123456789ABCD".Length));
            Assert.False(validation.ExamineShortName("K0123456789ABC".Length));
            // Both slash kinds are refused, while a hyphen passes.
            Assert.True(validation.ExamineNotAllowedCharacter("K01/2"));
            Assert.True(validation.ExamineNotAllowedCharacter("K01\\2"));
            Assert.False(validation.ExamineNotAllowedCharacter("K01-2"));
        }

        [Fact]
        public void MovedDeviceHangsUnderTheChosenLocationAndMergedDeviceHandsItsTestsToTheOther()
        {
            var trees = NewClient("K0200", "Drill", "Urz00001");
            Tree drill = trees["Urz00001"], lamp = trees["Urz00009"], store = trees["Obi00002"];

            var move = new MoveDeviceToOtherLocalizationModel(drill);
            // The choices exclude the drill's current location (the hall) and the other device,
            // the lamp.
            Assert.DoesNotContain(move.DetailsList, d => d.Id == drill.ParentId || d.Id == lamp.Id);
            Tree moved = null;
            bool closed = false;
            // Handlers are attached before Ok; the asserts show that Ok raises both the move event
            // and the window closing.
            move.MoveDeviceChangedEvent += (s, e) => moved = e.Element;
            move.ClosedWindow += (s, e) => closed = true;
            move.SelectedItem = move.DetailsList.Single(d => d.Id == store.Id);
            move.Ok();

            // The new parent is checked both in the database and in the event argument.
            Assert.Equal(store.Id, Stored(drill.Id).ParentId);
            Assert.Equal(store.Id, moved.ParentId);
            Assert.True(closed);

            var merge = new MergeDeviceModel(drill);
            // The only merge target offered is the other device; no location and not the client.
            Assert.Equal(new[] { lamp.Id }, merge.DetailsList.Select(d => d.Id));
            Tree target = null;
            merge.MergeDeviceChangedEvent += (s, e) => target = e.Element;
            merge.SelectedItem = merge.DetailsList.Single();
            merge.Ok();

            Assert.Equal(lamp.Id, target.Id);
            using (var db = new DatabaseConnection())
            {
                var tests = db.DbClient.ClientControllerManager.TestControllers.GetTests().ToList();
                // After the merge the lamp holds both tests, its own and the drill's, and no test
                // points at the drill any longer.
                Assert.Equal(new[] { "first", "yearly" }, tests.Where(t => t.TreeId == lamp.Id).Select(t => t.Description).OrderBy(x => x));
                Assert.DoesNotContain(tests, t => t.TreeId == drill.Id);
            }
        }

        [Fact]
        public void SearchFindsADeviceByNameInTheActiveClientAndByIdInAllClientsAndGoesToIt()
        {
            // Two clients are made in turn; each NewClient makes its file active, so each file
            // name is read right after its client is made, and K0301 stays active.
            NewClient("K0300", "Kettle", "Urz00007");
            string otherFile = Constants.ClientIdName;
            ListInClientFolder(otherFile);
            NewClient("K0301", "Drill", "Urz00001");
            string activeFile = Constants.ClientIdName;
            ListInClientFolder(activeFile);

            // The name match ignores case ("drill" finds Drill) and looks only in the active
            // client, so the Kettle client is not searched.
            var search = new SearchDialogModel { Phrase = "drill" };
            search.Search();
            var byName = Assert.Single(search.SearchedItem);
            Assert.Equal(new[] { "K0301", "Drill", "Urz00001", activeFile },
                new[] { byName.ClientID, byName.DeviceName, byName.DeviceShortName, byName.ClientfileName });

            // Searching by id across all clients finds the device in the inactive file, with the
            // upper-case phrase matching Urz00007.
            search.Phrase = "URZ00007";
            search.SearchInAllCustomers = true;
            search.Search();
            var byId = Assert.Single(search.SearchedItem);
            Assert.Equal(new[] { "K0300", "Kettle", otherFile }, new[] { byId.ClientID, byId.DeviceName, byId.ClientfileName });
            // Searching the other client files leaves the active one unchanged.
            Assert.Equal(activeFile, Constants.ClientIdName);

            SearchedItemEventArgs goTo = null;
            search.SearchedForItem += (s, e) => goTo = e; // MainWindowModel.OnSearchedForItem makes this client file active
            search.SelectedItem = byId;
            // GoToDevice raises SearchedForItem with the selected row.
            search.GoToDevice();
            Assert.Equal(otherFile, goTo.SearchedItem.ClientfileName);
            Assert.Equal("Urz00007", goTo.SearchedItem.DeviceShortName);

            // devices without a test interval, no phrase needed
            search.Phrase = "";
            search.SearchInAllCustomers = false;
            // With an empty phrase and IncludeMissingCycles, every device of the active client
            // without a test interval is listed: both of K0301's devices, as NewClient adds no
            // TestInterval detail.
            search.IncludeMissingCycles = true;
            search.Search();
            Assert.Equal(new[] { "Urz00001", "Urz00009" }, search.SearchedItem.Select(x => x.DeviceShortName).OrderBy(x => x));
        }

        [Fact]
        public void SearchOverAClientFileWithoutClientKeepsTheActiveClient()
        {
            NewClient("K0400", "Drill", "Urz00001");
            string activeFile = Constants.ClientIdName;
            // A second client file holding a device but no client tree.
            NewClientFile("K0401");
            using (var db = new DatabaseConnection())
                db.DbClient.ClientControllerManager.TreeControllers.AddTree(new Tree { ShortName = "Urz00002", Name = "Drill", Type = (int)TREE_TYPES.Device });
            ListInClientFolder(Constants.ClientIdName);
            // Switches back to the first file, so the search starts with it active and the assert
            // can tell whether the client-less file took its place.
            Constants.ClientIdName = activeFile;

            new SearchDialogModel { Phrase = "drill", SearchInAllCustomers = true }.Search();

            Assert.Equal(activeFile, Constants.ClientIdName);
        }
    }
}
