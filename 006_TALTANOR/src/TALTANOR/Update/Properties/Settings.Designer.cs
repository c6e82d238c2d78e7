namespace TALTANOR.Update.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("TALTANOR.Update\\Updates")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string UpdateFolder {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5634)]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://diagnostics.example")]
        public string DortatroUpdateServer {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5662)]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("/display/DocMgmtDisplayFile.aspx?fileid=37965")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Version_info_location_Cust {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5702)]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/display/DocMgmtDisplayFile.aspx?fileid=37966")]
        public string Version_info_location_Eng {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5758)]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Customer")]
        public string UpdateMechanism {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5812)]));
            }
            set {
                this[ActionLookup.StringTable.LQ2Oss1loY(5812)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("/display/DocMgmtDisplayFile.aspx?fileid=38203")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Version_info_location_Dev {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5846)]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sdupdates.example")]
        public string SdupdatesServer {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5900)]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Dortatro Incorporated\\Shopstream Connect")]
        public string CommAppDataFolder {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5934)]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bin\\updateli.yes")]
        public string RebootFile {
            get {
                return ((string)(this[ActionLookup.StringTable.LQ2Oss1loY(5972)]));
            }
        }
    }
}
