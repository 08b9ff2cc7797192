/*
 * Checks how the list viewer inside a pat8xxConfigurator hands procedure files back through
 * GetProcedures. Each test starts from a fresh temporary folder holding one empty user procedure
 * file, which the configurator is opened with, and reaches the private viewer by reflection. An
 * auto procedure file created through the viewer is left out of GetProcedures until serviceMode is
 * set. Removing its page through the private DeletePage deletes the file from disk, yet its
 * structure is still returned with Delete set.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DaslFetcher.Structures;
using PAT815.ApplicationData;
using PATConfigurator.Procedures;
using xmlConfiguration;
using Xunit;

namespace PATConfigurator.Tests
{
    /// <summary>The procedure files of the configurator's list: new, deleted, and what is handed back in and out of service mode.</summary>
    public class ProcedureFilesTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps runs from sharing a folder, and Dispose deletes the
        /// folder recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PATConfiguratorTests_" + Guid.NewGuid().ToString("N"));
        private readonly pat8xxConfigurator configurator;
        private readonly controlAutoProceduresListViewer viewer;

        public ProcedureFilesTests()
        {
            Directory.CreateDirectory(folder);
            string userFile = Path.Combine(folder, "userProcedure.proc");
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(userFile, PAT8XX.NaN))
                procedures.CreateNew(userFile);
            configurator = new pat8xxConfigurator(new[] { userFile }, "EN");
            // The viewer is a private field of the configurator, so it is read by reflection; if
            // the field is renamed, GetField returns null and the constructor throws.
            viewer = (controlAutoProceduresListViewer)typeof(pat8xxConfigurator).GetField("controlAutoProceduresListViewer1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(configurator);
        }

        public void Dispose()
        {
            configurator.Dispose();
            Directory.Delete(folder, true);
        }

        private FilesStructure NewAutoProcedureFile()
        {
            FilesStructure fs = new FilesStructure() { Overwrite = true, FileInformation = new FileParameters() };
            fs.FileInformation.Path = Path.Combine(folder, "autoProcedure_DE.proc");
            fs.FileInformation.Type = FileParameters.FileType.Auto_OME;
            // The same instance is returned so that the tests can look it up in GetProcedures and
            // among the navigator pages, whose CurrentElement is compared with it.
            viewer.OpenAutoProcedure(fs, true);
            return fs;
        }

        [Fact]
        public void NewAutoProcedureFileIsHandedBackOnlyInServiceMode()
        {
            FilesStructure fs = NewAutoProcedureFile();
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(fs.FileInformation.Path, PAT8XX.NaN))
            {
                Assert.True(procedures.Open());
                Assert.Empty(procedures.Procedure_GetList(null));
            }
            Assert.DoesNotContain(fs, viewer.GetProcedures());

            configurator.serviceMode = true;
            Assert.Contains(fs, viewer.GetProcedures());
            // The two entries are the user file passed to the constructor and the new auto file.
            Assert.Equal(2, viewer.GetProcedures().Length);
        }

        [Fact]
        public void DeletedProcedureFileIsHandedBackFlagged()
        {
            FilesStructure fs = NewAutoProcedureFile();
            configurator.serviceMode = true;
            // Finds the navigator page whose builder edits fs; Single fails if the new file
            // produced no page or more than one.
            controlProcedureBuilder page = (controlProcedureBuilder)((ComponentFactory.Krypton.Navigator.KryptonNavigator)typeof(controlAutoProceduresListViewer)
                .GetField("kryptonNavigator1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer)).Pages.Single(p => ((controlProcedureBuilder)p.Controls[0]).CurrentElement == fs).Controls[0];

            typeof(controlAutoProceduresListViewer).GetMethod("DeletePage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewer, new object[] { page });

            FilesStructure handedBack = viewer.GetProcedures().Single(s => s.FileInformation.Path == fs.FileInformation.Path);
            Assert.True(handedBack.Delete);
            Assert.False(File.Exists(fs.FileInformation.Path));
            // The user file, the only other entry, keeps Delete false, so the flag is set per file
            // and not on the whole list.
            Assert.False(viewer.GetProcedures().Single(s => s != handedBack).Delete);
        }
    }
}
