/*
 * Per-user settings that keep the last sort of the two file lists, each as a sort order plus a
 * column index. Values go through the ApplicationSettingsBase indexer by property name, so each
 * key string must match its property name. A change persists only when Save is called on Default.
 */
namespace TALTANOR.DataManagement.VisualComponents.Properties {
    
    
    /// <summary>
    /// The file lists' last sort, kept per user.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// One shared instance wrapped by Synchronized, so reads and writes through Default from
        /// different threads are serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The default None leaves the list unsorted until a column is chosen. The getter's cast
        /// unboxes the stored SortOrder.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public global::System.Windows.Forms.SortOrder DortaTroFilesSortOrder {
            get {
                return ((global::System.Windows.Forms.SortOrder)(this["DortaTroFilesSortOrder"]));
            }
            set {
                this["DortaTroFilesSortOrder"] = value;
            }
        }
        
        /// <summary>
        /// The default 0 is the first column of the list.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DortaTroFilesColumnToSort {
            get {
                return ((int)(this["DortaTroFilesColumnToSort"]));
            }
            set {
                this["DortaTroFilesColumnToSort"] = value;
            }
        }
        
        /// <summary>
        /// The preset list's order, kept apart from the other list's order with the same None
        /// default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public global::System.Windows.Forms.SortOrder PresetFilesSortOrder {
            get {
                return ((global::System.Windows.Forms.SortOrder)(this["PresetFilesSortOrder"]));
            }
            set {
                this["PresetFilesSortOrder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PresetFilesColumnToSort {
            get {
                return ((int)(this["PresetFilesColumnToSort"]));
            }
            set {
                this["PresetFilesColumnToSort"] = value;
            }
        }
    }
}
