namespace PATConfigurator.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>Address of the maker's server that Send hands procedure files to (a stand-in on this machine: stubs/ProcedureServer).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8765/procedures/")]
        public string ProcedureServerAddress {
            get {
                return ((string)(this["ProcedureServerAddress"]));
            }
            set {
                this["ProcedureServerAddress"] = value;
            }
        }
    }
}
