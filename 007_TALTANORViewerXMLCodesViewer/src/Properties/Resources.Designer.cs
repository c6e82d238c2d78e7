namespace TALTANOR.Viewer.XMLCodesViewer.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TALTANOR.Viewer.XMLCodesViewer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Text_MainWindow_Title {
            get {
                return ResourceManager.GetString("Text_MainWindow_Title", resourceCulture);
            }
        }
        
        internal static string Text_MessageBox_Caption {
            get {
                return ResourceManager.GetString("Text_MessageBox_Caption", resourceCulture);
            }
        }
        
        internal static string Text_MessageBox_ErrorMessage {
            get {
                return ResourceManager.GetString("Text_MessageBox_ErrorMessage", resourceCulture);
            }
        }
        
        internal static string Text_ErrorMessage_BadCodesFile {
            get {
                return ResourceManager.GetString("Text_ErrorMessage_BadCodesFile", resourceCulture);
            }
        }
        
        internal static string Text_MainWindow_MenuItem_PrintPreview {
            get {
                return ResourceManager.GetString("Text_MainWindow_MenuItem_PrintPreview", resourceCulture);
            }
        }
        
        internal static string Text_MainWindow_MenuItem_About {
            get {
                return ResourceManager.GetString("Text_MainWindow_MenuItem_About", resourceCulture);
            }
        }
        
        internal static string Text_Version {
            get {
                return ResourceManager.GetString("Text_Version", resourceCulture);
            }
        }
        
        internal static string Text_CopyrightRightsStatement {
            get {
                return ResourceManager.GetString("Text_CopyrightRightsStatement", resourceCulture);
            }
        }
        
        internal static string Text_CompanyName {
            get {
                return ResourceManager.GetString("Text_CompanyName", resourceCulture);
            }
        }
        
        internal static string Text_OK_Button {
            get {
                return ResourceManager.GetString("Text_OK_Button", resourceCulture);
            }
        }
        
        internal static string Text_Page {
            get {
                return ResourceManager.GetString("Text_Page", resourceCulture);
            }
        }
        
        internal static string Text_Date {
            get {
                return ResourceManager.GetString("Text_Date", resourceCulture);
            }
        }
        
        internal static string Text_MainWindow_SectionTitle_VehicleCodes {
            get {
                return ResourceManager.GetString("Text_MainWindow_SectionTitle_VehicleCodes", resourceCulture);
            }
        }
        
        internal static string Text_MainWindow_SectionTitle_VehicleInfo {
            get {
                return ResourceManager.GetString("Text_MainWindow_SectionTitle_VehicleInfo", resourceCulture);
            }
        }
        
        internal static string Text_CodeScanResults {
            get {
                return ResourceManager.GetString("Text_CodeScanResults", resourceCulture);
            }
        }
        
        internal static string Text_Title {
            get {
                return ResourceManager.GetString("Text_Title", resourceCulture);
            }
        }
        
        internal static string Text_SystemsAnalyzed {
            get {
                return ResourceManager.GetString("Text_SystemsAnalyzed", resourceCulture);
            }
        }
        
        internal static string Text_ReadinessMonitors {
            get {
                return ResourceManager.GetString("Text_ReadinessMonitors", resourceCulture);
            }
        }
        
        internal static string Text_TestsComplete {
            get {
                return ResourceManager.GetString("Text_TestsComplete", resourceCulture);
            }
        }
        
        internal static string Text_NotComplete {
            get {
                return ResourceManager.GetString("Text_NotComplete", resourceCulture);
            }
        }
    }
}
