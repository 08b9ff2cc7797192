/*
 * Checks that a PAT815_TestProcedures file round-trips its contents. A new file gets two
 * procedures, is closed and reopened, and the reloaded procedure is compared step by step, then
 * updated and deleted. NewProcedure builds the two-step procedure, a visual inspection with two
 * items and then an RPE test, which HostTests also uses as its base.
 */
using System;
using System.IO;
using System.Linq;
using PAT815.ApplicationData;
using PATConfigurator.Procedures;
using xmlConfiguration;
using Xunit;

namespace PATConfigurator.Tests
{
    public class ProcedureFileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PATConfiguratorTests_" + Guid.NewGuid().ToString("N"));

        public ProcedureFileTests()
        {
            // Each test gets its own folder, which Dispose removes with all its contents.
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        internal static PAT815_TestProcedures.Procedure NewProcedure(string shortName, string name)
        {
            PAT815_TestProcedures.Procedure procedure = new PAT815_TestProcedures.Procedure() { ShortName = shortName, Name = name, Description = "d", MultiBoxMode = true };
            // The step order matters, because callers read configuration[0] as the visual
            // inspection and configuration[1] as RPE.
            procedure.configuration.Add(new PAT815_TestProcedures.TestParameter()
            {
                typ = controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection,
                setting = new ApplicationSettingClass.defaultSettinTestParameterVisualityTest() { items = new[] { "Cable", "Plug" } }
            });
            procedure.configuration.Add(new PAT815_TestProcedures.TestParameter()
            {
                typ = controlTestBaseConfigurate.TypPomiaruEnum.RPE,
                setting = new ApplicationSettingClass.defaultSettinTestParameterRPE() { I = 2, limitR = 0.3f, time = 10, metodTest = 3 }
            });
            return procedure;
        }

        [Fact]
        public void ProcedureFileKeepsProceduresWithStepsAndMeters()
        {
            string file = Path.Combine(folder, "autoProcedure_EN.proc");
            // Disposing this first instance closes the file, so the second instance reads the file
            // as written.
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(file, PAT8XX.NaN))
            {
                Assert.True(procedures.CreateNew(file));
                Assert.True(procedures.AddNewProcedure(NewProcedure("12", "Kettle"), new[] { PAT8XX.PAT810, PAT8XX.PAT820 }));
                // Each procedure is stored with its own meter list.
                Assert.True(procedures.AddNewProcedure(NewProcedure("3", "Drill"), new[] { PAT8XX.PAT815 }));
            }

            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(file, PAT8XX.NaN))
            {
                Assert.True(procedures.Open());
                PAT815_TestProcedures.Procedure[] list = procedures.Procedure_GetList(null);
                // Drill ("3") is listed before Kettle ("12") even though it was added after it, so
                // list[1] is Kettle.
                Assert.Equal(new[] { "3", "12" }, list.Select(p => p.ShortName).ToArray());

                PAT815_TestProcedures.Procedure kettle = procedures.Procedure_GetDetail(list[1].ID);
                Assert.Equal("Kettle", kettle.Name);
                Assert.True(kettle.MultiBoxMode);
                Assert.Equal(new[] { controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection, controlTestBaseConfigurate.TypPomiaruEnum.RPE }, kettle.configuration.Select(s => s.typ).ToArray());
                // Empty entries are dropped before comparing, so only the two written items count.
                Assert.Equal(new[] { "Cable", "Plug" }, ((ApplicationSettingClass.defaultSettinTestParameterVisualityTest)kettle.configuration[0].setting).items.Where(i => i.Length > 0).ToArray());
                ApplicationSettingClass.defaultSettinTestParameterRPE rpe = (ApplicationSettingClass.defaultSettinTestParameterRPE)kettle.configuration[1].setting;
                Assert.Equal(2, rpe.I);
                Assert.Equal(0.3f, rpe.limitR);
                Assert.Equal(10f, rpe.time);
                Assert.Equal(3, rpe.metodTest);
                // Meters are kept per procedure: Kettle has PAT810 and PAT820, not Drill's PAT815.
                Assert.Equal(new[] { PAT8XX.PAT810, PAT8XX.PAT820 }, procedures.Procedure_GetMeterMerged(kettle.ID));

                kettle.Name = "Kettle 2";
                kettle.configuration.RemoveAt(0);
                // The update replaces both the steps and the meter list: afterwards only RPE
                // remains and METROiPAT is the only meter, with the old two gone.
                Assert.True(procedures.UpdateProcedure(kettle, new[] { PAT8XX.METROiPAT }));
                PAT815_TestProcedures.Procedure updated = procedures.Procedure_GetDetail(kettle.ID);
                Assert.Equal("Kettle 2", updated.Name);
                Assert.Equal(controlTestBaseConfigurate.TypPomiaruEnum.RPE, updated.configuration.Single().typ);
                Assert.Equal(new[] { PAT8XX.METROiPAT }, procedures.Procedure_GetMeterMerged(kettle.ID));

                Assert.True(procedures.DeleteProcedure(updated));
                Assert.Equal("Drill", procedures.Procedure_GetList(null).Single().Name);
                // Deleting removes the procedure and its meters: the details come back null, the
                // meter list is empty, and Drill stays.
                Assert.Null(procedures.Procedure_GetDetail(kettle.ID));
                Assert.Empty(procedures.Procedure_GetMeterMerged(kettle.ID));
            }
        }
    }
}
