/*
 * Dialog that takes a user name and password and uploads the prepared procedure file with an HTTP
 * PUT using Basic authentication. The file must already be at fileToSend when OK is pressed.
 * buttonOK_Click reads it, sends it and reports the outcome in a message box. Success sets
 * DialogResult to OK and closes the dialog; any exception is logged and shown to the user.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PATConfigurator.Procedures
{
    /// <summary>
    /// Logowanie i wyslanie pliku procedur (userProcedure.proc skopiowany przez Send do katalogu tymczasowego) na serwer producenta
    /// (adres: Properties.Settings.ProcedureServerAddress); przy bledzie okno zostaje otwarte.
    /// </summary>
    internal class frmEnterCredentials : KryptonForm
    {
        /// <summary>Plik, ktory Send (controlAutoProceduresListViewer.buttonSend_Click) przygotowuje do wyslania.</summary>
        internal static readonly string fileToSend = System.IO.Path.GetTempPath() + "tempDir" + "\\userProcedure.proc";

        private KryptonLabel labelUser;
        private KryptonTextBox textBoxUser;
        private KryptonLabel labelPassword;
        private KryptonTextBox textBoxPassword;
        private KryptonButton buttonOK;
        private KryptonButton buttonCancel;

        public frmEnterCredentials()
        {
            labelUser = new KryptonLabel() { Name = "labelUser", Location = new System.Drawing.Point(12, 15) };
            labelUser.Values.Text = "labelUser";
            textBoxUser = new KryptonTextBox() { Name = "textBoxUser", Location = new System.Drawing.Point(12, 38), Width = 260 };
            labelPassword = new KryptonLabel() { Name = "labelPassword", Location = new System.Drawing.Point(12, 68) };
            labelPassword.Values.Text = "labelPassword";
            // Only the typed characters are masked; the text itself goes unchanged into the
            // authorization header.
            textBoxPassword = new KryptonTextBox() { Name = "textBoxPassword", Location = new System.Drawing.Point(12, 91), Width = 260, UseSystemPasswordChar = true };
            buttonOK = new KryptonButton() { Name = "buttonOK", Location = new System.Drawing.Point(12, 130), Size = new System.Drawing.Size(125, 38) };
            buttonOK.Values.Text = "buttonOK";
            buttonOK.Values.Image = Properties.Resources.Password_03_WF;
            buttonOK.Click += buttonOK_Click;
            buttonCancel = new KryptonButton() { Name = "buttonCancel", Location = new System.Drawing.Point(147, 130), Size = new System.Drawing.Size(125, 38), DialogResult = DialogResult.Cancel };
            buttonCancel.Values.Text = "buttonCancel";
            buttonCancel.Values.Image = Properties.Resources.close3_32;
            Controls.AddRange(new Control[] { labelUser, textBoxUser, labelPassword, textBoxPassword, buttonOK, buttonCancel });
            Name = "frmEnterCredentials";
            Text = "frmEnterCredentials";
            ClientSize = new System.Drawing.Size(284, 180);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            pat8xxConfigurator.lang.WczytajAutoDlaKontenera(Controls, true, "frmEnterCredentials");
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The client is disposed after each attempt, whether the upload succeeds or
                // throws.
                using (WebClient client = new WebClient())
                {
                    // The header value is 'Basic ' plus the Base64 of the UTF-8 bytes of
                    // user:password; for user 'a' and password 'b' that gives 'Basic YTpi'.
                    client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(textBoxUser.Text + ":" + textBoxPassword.Text));
                    // The target URL is the configured address with the file name,
                    // 'userProcedure.proc', appended directly, so any separator must already end
                    // the address; the whole file is read into memory and sent in one PUT, and a
                    // missing file throws into the catch below.
                    client.UploadData(Properties.Settings.Default.ProcedureServerAddress + Path.GetFileName(fileToSend.Replace('\\', '/')), "PUT", File.ReadAllBytes(fileToSend));
                }
            }
            catch (Exception ex)
            {
                // Every failure, whether in reading the file, building the request or the server
                // reply, takes this path and is shown with %1% replaced by the exception message.
                Logger.WriteError("frmEnterCredentials.Send:" + ex.Message);
                KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmEnterCredentials", "sendError", "sendError").Replace("%1%", ex.Message));
                // Returning without setting DialogResult keeps the dialog open with the entered
                // credentials.
                return;
            }
            KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmEnterCredentials", "sendOK", "sendOK"));
            // Set only after the success message is dismissed; it then ends the modal dialog.
            DialogResult = DialogResult.OK;
        }
    }
}
