/*
 * Dialog hosting a single visual-inspection step control in global mode, above a button strip. The
 * constructor loads the form texts, then the step's own texts, resets the step to its defaults and
 * switches it to global mode, in that order. After OK, the caller reads the resulting step through
 * parametry.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using PAT815.ApplicationData;
using PATConfigurator.Procedures.configurateTestMetod;

namespace PATConfigurator.Procedures
{
    /// <summary>Nowa lista ogledzin dla wszystkich procedur pliku.</summary>
    internal class frmGlobalVisualInspection : KryptonForm
    {
        private controlVisualityTestConfigurate controlVisualityTestConfigurate;
        private FlowLayoutPanel panelButtons;
        private KryptonButton buttonOK;
        private KryptonButton buttonCancel;

        public frmGlobalVisualInspection()
        {
            controlVisualityTestConfigurate = new controlVisualityTestConfigurate() { Name = "controlVisualityTestConfigurate", Dock = DockStyle.Fill };
            buttonOK = new KryptonButton() { Name = "buttonOK", Size = new System.Drawing.Size(125, 38) };
            buttonOK.Values.Text = "buttonOK";
            buttonOK.Values.Image = Properties.Resources.ok_32;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel = new KryptonButton() { Name = "buttonCancel", Size = new System.Drawing.Size(125, 38), DialogResult = DialogResult.Cancel };
            buttonCancel.Values.Text = "buttonCancel";
            buttonCancel.Values.Image = Properties.Resources.close3_32;
            panelButtons = new FlowLayoutPanel() { Name = "panelButtons", Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow, the first control added, Cancel, sits at the right edge and
            // OK sits to its left.
            panelButtons.Controls.AddRange(new Control[] { buttonCancel, buttonOK });
            Controls.Add(controlVisualityTestConfigurate);
            // Added after the Fill control, the bottom strip is docked first, so it keeps its
            // 46-pixel height and the step control fills what remains.
            Controls.Add(panelButtons);
            Name = "frmGlobalVisualInspection";
            Text = "frmGlobalVisualInspection";
            ClientSize = new System.Drawing.Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = buttonCancel;
            pat8xxConfigurator.lang.WczytajAutoDlaKontenera(Controls, true, "frmGlobalVisualInspection");
            controlVisualityTestConfigurate.LoadLang();
            controlVisualityTestConfigurate.SetDefault();
            controlVisualityTestConfigurate.SetGlobal();
        }

        /// <summary>Krok ogledzin z nowa lista.</summary>
        internal PAT815_TestProcedures.TestParameter parametry
        {
            // Evaluated on every read, so each access asks the step control to build its
            // configuration again.
            get { return controlVisualityTestConfigurate.GetConfiguration(); }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // OK closes the dialog only when the step yields a configuration; null leaves it open,
            // and this form shows no message.
            if (parametry != null)
                DialogResult = DialogResult.OK;
        }
    }
}
