/*
 * Modal dialog asking for the copy's name and one or more short names separated by ';'. The caller
 * sets silnikBazy, prefills the boxes through SetName and SetShortName, shows the dialog and, on
 * OK, reads trimmed text through GetName and GetShortName. Cancel closes directly; OK closes only
 * after every short name has passed the checks in buttonOK_Click.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using PAT815.ApplicationData;

namespace PATConfigurator.Procedures
{
    /// <summary>Nazwa i numer (lub kilka numerow po ';') kopii procedury.</summary>
    internal class frmCopyProcedureName : KryptonForm
    {
        private KryptonLabel labelShortName;
        private KryptonTextBox textBoxShortName;
        private KryptonLabel labelName;
        private KryptonTextBox textBoxName;
        private KryptonButton buttonOK;
        private KryptonButton buttonCancel;

        /// <summary>
        /// Procedure store searched for existing short names; when it is left null, the existence
        /// check is skipped and any integer is accepted.
        /// </summary>
        internal PAT815_TestProcedures silnikBazy;

        public frmCopyProcedureName()
        {
            labelShortName = new KryptonLabel() { Name = "labelShortName", Location = new System.Drawing.Point(12, 15) };
            labelShortName.Values.Text = "labelShortName";
            textBoxShortName = new KryptonTextBox() { Name = "textBoxShortName", Location = new System.Drawing.Point(12, 38), Width = 360 };
            labelName = new KryptonLabel() { Name = "labelName", Location = new System.Drawing.Point(12, 68) };
            labelName.Values.Text = "labelName";
            textBoxName = new KryptonTextBox() { Name = "textBoxName", Location = new System.Drawing.Point(12, 91), Width = 360 };
            buttonOK = new KryptonButton() { Name = "buttonOK", Location = new System.Drawing.Point(12, 130), Size = new System.Drawing.Size(125, 38) };
            buttonOK.Values.Text = "buttonOK";
            buttonOK.Values.Image = Properties.Resources.ok_32;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // Only Cancel carries a DialogResult; OK relies on its Click handler, and because it
            // is the AcceptButton, Enter also goes through that validation.
            buttonCancel = new KryptonButton() { Name = "buttonCancel", Location = new System.Drawing.Point(247, 130), Size = new System.Drawing.Size(125, 38), DialogResult = DialogResult.Cancel };
            buttonCancel.Values.Text = "buttonCancel";
            buttonCancel.Values.Image = Properties.Resources.close3_32;
            Controls.AddRange(new Control[] { labelShortName, textBoxShortName, labelName, textBoxName, buttonOK, buttonCancel });
            Name = "frmCopyProcedureName";
            Text = "frmCopyProcedureName";
            ClientSize = new System.Drawing.Size(384, 180);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            pat8xxConfigurator.lang.WczytajAutoDlaKontenera(Controls, true, "frmCopyProcedureName");
        }

        internal void SetName(string name)
        {
            textBoxName.Text = name;
        }

        internal void SetShortName(string shortName)
        {
            textBoxShortName.Text = shortName;
        }

        internal string GetName()
        {
            // Trimmed, so an entry made only of spaces counts as empty in the OK check.
            return textBoxName.Text.Trim();
        }

        internal string GetShortName()
        {
            return textBoxShortName.Text.Trim();
        }

        /// <summary>Kazdy numer kopii jest liczba i nie ma go jeszcze w pliku; nazwa nie jest pusta.</summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (GetName().Length == 0 || GetShortName().Length == 0)
            {
                // The empty-name message is read from the frmEditProcedureName text section.
                KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmEditProcedureName", "nameValidateError", "nameValidateError"));
                return;
            }
            // The split is done on the trimmed text; for example '12;15' checks 12 and then 15,
            // while '12;' yields an empty part that fails parsing and stops at the message.
            foreach (string shortName in GetShortName().Split(';'))
            {
                int number;
                // int.TryParse accepts surrounding spaces and the existence lookup uses the
                // trimmed part, so ' 12' is treated as 12.
                if (!int.TryParse(shortName, out number) || ShortNameExists(shortName.Trim()))
                {
                    // %1% is replaced by the failing part exactly as typed.
                    KryptonMessageBox.Show(pat8xxConfigurator.lang.ReadString("frmCopyProcedureName", "shortNameError", "shortNameError").Replace("%1%", shortName));
                    return;
                }
            }
            // Reached only when no part failed; setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private bool ShortNameExists(string shortName)
        {
            if (silnikBazy == null)
                return false;
            // Linear scan over the listed procedures, repeated for each short name entered; the
            // comparison is exact ordinal string equality, so '012' does not match '12'.
            foreach (PAT815_TestProcedures.Procedure procedure in silnikBazy.Procedure_GetList(null))
            {
                if (procedure.ShortName == shortName)
                    return true;
            }
            return false;
        }
    }
}
