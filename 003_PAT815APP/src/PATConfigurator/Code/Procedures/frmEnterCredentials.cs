using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PATConfigurator.Procedures
{
    /// <summary>Logowanie przed wyslaniem pliku procedur (userProcedure.proc z katalogu tymczasowego).</summary>
    internal class frmEnterCredentials : KryptonForm
    {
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
            textBoxPassword = new KryptonTextBox() { Name = "textBoxPassword", Location = new System.Drawing.Point(12, 91), Width = 260, UseSystemPasswordChar = true };
            buttonOK = new KryptonButton() { Name = "buttonOK", Location = new System.Drawing.Point(12, 130), Size = new System.Drawing.Size(125, 38), DialogResult = DialogResult.OK };
            buttonOK.Values.Text = "buttonOK";
            buttonOK.Values.Image = Properties.Resources.Password_03_WF;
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
    }
}
