/*
 * Writes a procedure file holding one procedure plus an upWeld step, opens the configurator on it,
 * and passes the array GetConfiguration returns to HostForm.WriteBack, which writes into a second
 * folder. The written copy is then reopened to check that the procedure survived and the upWeld
 * step did not. Each test works in a fresh temporary folder that Dispose deletes with all its
 * contents.
 */
using System;
using System.IO;
using System.Linq;
using DaslFetcher.Structures;
using PAT815.ApplicationData;
using PATConfigurator.Procedures;
using PATConfiguratorHost;
using xmlConfiguration;
using Xunit;

namespace PATConfigurator.Tests
{
    public class HostTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PATConfiguratorTests_" + Guid.NewGuid().ToString("N"));

        public HostTests()
        {
            // The meter folder holds the source file and the back folder receives the written
            // copy.
            Directory.CreateDirectory(Path.Combine(folder, "meter"));
            Directory.CreateDirectory(Path.Combine(folder, "back"));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>The host opens the configurator on a .proc file and writes back what GetConfiguration() hands over;
        /// on opening, steps of the measurements the configurator no longer offers (upWeld) are taken out of the file.</summary>
        [Fact]
        public void HostGetsTheOpenedProcedureFileBack()
        {
            string file = Path.Combine(folder, "meter", "userProcedure.proc");
            // The using block disposes the file before the configurator opens the same path.
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(file, PAT8XX.NaN))
            {
                procedures.CreateNew(file);
                PAT815_TestProcedures.Procedure procedure = ProcedureFileTests.NewProcedure("501", "Heater");
                procedure.configuration.Add(new PAT815_TestProcedures.TestParameter() { typ = controlTestBaseConfigurate.TypPomiaruEnum.upWeld, setting = new ApplicationSettingClass.defaultSettinTestParameterUpWeld() });
                procedures.AddNewProcedure(procedure, new[] { PAT8XX.PAT815 });
            }

            FilesStructure[] handedBack;
            using (pat8xxConfigurator configurator = new pat8xxConfigurator(new[] { file }, "EN"))
            {
                handedBack = configurator.GetConfiguration();
            }

            // The returned array may contain null entries, and exactly one non-null entry, the
            // opened file, is expected; it must not be flagged for Delete.
            FilesStructure procedureFile = handedBack.Single(s => s != null);
            Assert.Equal(file, procedureFile.FileInformation.Path);
            Assert.False(procedureFile.Delete);

            // WriteBack places the file under its own name in the given folder, which is where it
            // is reopened next.
            HostForm.WriteBack(handedBack, Path.Combine(folder, "back"));
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(Path.Combine(folder, "back", "userProcedure.proc"), PAT8XX.NaN))
            {
                Assert.True(procedures.Open());
                PAT815_TestProcedures.Procedure heater = procedures.Procedure_GetDetail(procedures.Procedure_GetList(null).Single().ID);
                Assert.Equal("Heater", heater.Name);
                Assert.DoesNotContain(heater.configuration, s => s.typ == controlTestBaseConfigurate.TypPomiaruEnum.upWeld);
            }
        }
    }
}
