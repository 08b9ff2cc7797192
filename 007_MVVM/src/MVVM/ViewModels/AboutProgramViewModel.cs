/*
 * Exposes the program name, version and registration text for an about view by forwarding each
 * property to an AboutProgramModel that it creates itself. The registration text is copied once
 * from the main window model during construction.
 */
using MVVM.Interfaces;
using MVVM.Models;
using MVVM.ViewModels;

namespace MVVM.ViewModels
{
    public class AboutProgramViewModel
    {
        private AboutProgramModel _aboutProgramModel;

        public AboutProgramViewModel(MainWindowModel mainWindowModel)
        {
            _aboutProgramModel = new AboutProgramModel();
            // Goes through the RegistrationText setter, so the value is stored in the model's
            // RegistationFor. Later changes on the main window model are not picked up.
            RegistrationText = mainWindowModel.RegistrationFor;
        }

        public string ProgramVersion
        {
            get
            {
                return _aboutProgramModel.ProgramVersion;
            }
            set
            {
                _aboutProgramModel.ProgramVersion = value;
            }
        }

        public string ProgramName
        {
            get
            {
                return _aboutProgramModel.ProgramName;
            }
            set
            {
                _aboutProgramModel.ProgramName = value;
            }
        }
        
        public string RegistrationText
        {
            get
            {
                return _aboutProgramModel.RegistationFor;
            }
            set
            {
                _aboutProgramModel.RegistationFor = value;
            }
        }
    }
}
