/*
 * Edits the IEC test entry. Two radio buttons choose plain IEC or PRCD mode, and checkBoxEnable
 * decides whether the test is included. SetDefault resets the choice, FillConfiguration loads a
 * saved TestParameter into the controls, and GetConfiguration reads them back, storing only
 * whether PRCD is selected.
 */
using System.Windows.Forms;
using PAT815.ApplicationData;

namespace PATConfigurator.Procedures.configurateTestMetod
{
    public partial class controlIECControls : controlTestBaseConfigurate
    {
        public controlIECControls() 
        {
            InitializeComponent();
            _typPomiaru = TypPomiaruEnum.IEC;
        }

        /// <summary>
        /// Both branches select IEC and clear PRCD. isForPAT8x() only decides whether the mode
        /// choice and its label are shown, so a hidden choice still yields IEC_PRCD = false.
        /// </summary>
        internal override void SetDefault()
        {
            if (isForPAT8x()==true)
            {
                label_IEC.Checked = true;
                label_PRCD.Checked = false;
                this.label_IEC.Visible = true;
                this.label_PRCD.Visible = true;
                this.labePolarity.Visible = true;
            }
            else
            {
                label_IEC.Checked = true;
                label_PRCD.Checked = false;
                this.label_IEC.Visible = false;
                this.label_PRCD.Visible = false;
                this.labePolarity.Visible = false;
            }
            checkBoxEnable.Checked = false;
        }

        /// <summary>
        /// Returns null while the test is disabled; otherwise IEC_PRCD is true exactly when the
        /// PRCD radio button is checked.
        /// </summary>
        internal override PAT815.ApplicationData.PAT815_TestProcedures.TestParameter GetConfiguration()
        {
            if (checkBoxEnable.Checked == true)
            {
                PAT815.ApplicationData.PAT815_TestProcedures.TestParameter result = new PAT815.ApplicationData.PAT815_TestProcedures.TestParameter();
                result.typ = TypPomiaruEnum.IEC;
                PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterIEC setting = new PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterIEC();
                setting.IEC_PRCD = this.label_PRCD.Checked;
                result.setting = setting;
                return result;
            }
            return null;
        }

        internal override bool ValidateConfiguration()
        {
            return true;
        }

        internal override void FillConfiguration(PAT815.ApplicationData.PAT815_TestProcedures.TestParameter values)
        {
            checkBoxEnable.Checked = true;
            // The cast throws InvalidCastException if values.setting is not the IEC settings type.
            PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterIEC setting = (PAT815.ApplicationData.ApplicationSettingClass.defaultSettinTestParameterIEC)values.setting;
            this.label_PRCD.Checked = setting.IEC_PRCD;
        }

    }
}
