/*
 * Supplies the texts bound in the About window. The version line joins a localized label with the
 * entry assembly's version, and the program name comes from a localized resource. Both getters
 * rebuild their value from those sources on each read, so a value passed to their setters only
 * raises a change notification and is never returned. The registration text is the one property
 * that returns its backing field.
 */
using Helpers;
using LangDictionary.Properties;
using System.Reflection;

namespace MVVM.Models
{
    public class AboutProgramModel : ObservableObject
    {
        private string _registrationFor;

        public AboutProgramModel()
        {

        }
        public string ProgramVersion
        {
            get => LangDictionary.Properties.Resource.ProgramVersion + ": " + System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
            set
            {
                SetProperty(ref _programVersion, value, nameof(ProgramVersion));
            }
        }
        public string ProgramName
        {
            get => Resource.TelbetorAnalysis;
            set
            {
                SetProperty(ref _programName, value, nameof(ProgramName));
            }
        }
        public string RegistationFor
        {
            get => _registrationFor;
            set
            {
                SetProperty(ref _registrationFor, value, nameof(RegistationFor));
            }
        }
        private string _programVersion;
        private string _programName;
    }
}
