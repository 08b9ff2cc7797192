/*
 * Sends a user file holding one procedure through the viewer's send handler to a local
 * ProcedureServer.Server, then checks that the file arrives and still reads correctly. A free
 * loopback port is found first and written into the global ProcedureServerAddress setting, which
 * is restored afterwards. The sign-in dialog is answered with a wrong password, then the right
 * one, and then cancelled, and each message box shown in between is recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using PAT815.ApplicationData;
using PATConfigurator.Procedures;
using xmlConfiguration;
using Xunit;

namespace PATConfigurator.Tests
{
    /// <summary>Send: the selected procedure file goes, after sign-in, to the maker's server (its stand-in, on this machine).</summary>
    public class SendTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PATConfiguratorTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Dispose removes this folder only when it did not exist before the test and exists
        /// afterwards, so a folder that was already there is left alone.
        /// </summary>
        private readonly string tempDir = Path.GetTempPath() + "tempDir";
        private readonly bool tempDirExisted;

        public SendTests()
        {
            Directory.CreateDirectory(folder);
            tempDirExisted = Directory.Exists(tempDir);
        }

        public void Dispose()
        {
            File.Delete(frmEnterCredentials.fileToSend);
            if (!tempDirExisted && Directory.Exists(tempDir))
                Directory.Delete(tempDir);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ProcedureFileIsSentAfterSignIn()
        {
            string file = Path.Combine(folder, "userProcedure.proc");
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(file, PAT8XX.NaN))
            {
                procedures.CreateNew(file);
                procedures.AddNewProcedure(ProcedureFileTests.NewProcedure("501", "Heater"), new[] { PAT8XX.PAT815 });
            }
            // Binding to port 0 makes the operating system pick a free port; the listener is
            // stopped at once so that the server can bind that port instead.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string address = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/procedures/";
            free.Stop();
            // The setting is shared across the application, so the old value is kept and put back
            // in finally, even if the send throws.
            string oldAddress = Properties.Settings.Default.ProcedureServerAddress;
            Properties.Settings.Default.ProcedureServerAddress = address;
            try
            {
                // The server stores received files under folder/server and accepts the user name
                // and password that the second sign-in enters.
                using (new ProcedureServer.Server(address, Path.Combine(folder, "server"), "tester", "secret"))
                using (pat8xxConfigurator configurator = new pat8xxConfigurator(new[] { file }, "EN"))
                {
                    controlAutoProceduresListViewer viewer = Ui.Field<controlAutoProceduresListViewer>(configurator, "controlAutoProceduresListViewer1");
                    List<string> messages = new List<string>();
                    Form credentials = null;
                    Action<string> signIn = password =>
                    {
                        credentials.Controls.Find("textBoxUser", false)[0].Text = "tester";
                        credentials.Controls.Find("textBoxPassword", false)[0].Text = password;
                        ((Button)credentials.Controls.Find("buttonOK", false)[0]).PerformClick();
                    };
                    // Answers in order: the credentials form gets a wrong password; the first
                    // message box is recorded and the right password is queued with BeginInvoke on
                    // the still-open form; the second box is recorded and the form is cancelled,
                    // so the send handler returns.
                    Ui.Modal(() => Ui.Click(viewer, "buttonSend_Click"),
                        form => { credentials = form; signIn("wrong"); },
                        box => { messages.Add(ExcelImportTests.AnswerMessageBox(box)); credentials.BeginInvoke(new Action(() => signIn("secret"))); },
                        box => { messages.Add(ExcelImportTests.AnswerMessageBox(box)); credentials.BeginInvoke(new Action(() => credentials.DialogResult = DialogResult.Cancel)); });
                    Assert.Equal(2, messages.Count);
                    // The first message carries the HTTP 401 (Unauthorized) status that followed
                    // the wrong password.
                    Assert.Contains("401", messages[0]);
                    Assert.Equal("The procedure file has been sent.", messages[1]);
                }
            }
            finally
            {
                Properties.Settings.Default.ProcedureServerAddress = oldAddress;
            }

            // The file is reopened from the server's folder under its original name, so the check
            // covers the stored content and not only the transfer.
            using (PAT815_TestProcedures procedures = new PAT815_TestProcedures(Path.Combine(folder, "server", "userProcedure.proc"), PAT8XX.NaN))
            {
                Assert.True(procedures.Open());
                Assert.Equal("Heater", procedures.Procedure_GetList(null).Single().Name);
            }
        }
    }
}
