/*
 * Holds fixed application-scoped values: the per-user registry Run path and value name for
 * autostart, the mutex name for the single-instance check, and the settings file name. Each
 * read-only property fetches its value by key from the settings store, falling back to the default
 * in its attribute when the configuration gives none.
 */
namespace MSMTray.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class const_values : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single shared instance so reads from different threads are
        /// serialized.
        /// </summary>
        private static const_values defaultInstance = ((const_values)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new const_values())));
        
        /// <summary>
        /// The one access point used across the application.
        /// </summary>
        public static const_values Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Opened under the current user by setAutoStart and isAutoStartEnabled, so autostart is
        /// per user.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Software\\Microsoft\\Windows\\CurrentVersion\\Run")]
        public string AUTOSTART_RUN_LOCATION {
            get {
                return ((string)(this["AUTOSTART_RUN_LOCATION"]));
            }
        }
        
        /// <summary>
        /// Name of the value under the Run key that holds the executable path.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MouseSpeedAppTray")]
        public string AUTOSTART_APP_KEYNAME {
            get {
                return ((string)(this["AUTOSTART_APP_KEYNAME"]));
            }
        }
        
        /// <summary>
        /// The "Local\" prefix limits the mutex to the current logon session, so one instance runs
        /// per session.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Local\\MouseSpeedAppTray")]
        public string MUTEX_INSTANCE_NAME {
            get {
                return ((string)(this["MUTEX_INSTANCE_NAME"]));
            }
        }
        
        /// <summary>
        /// Joined to the application path to form the settings file path.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("settings.xml")]
        public string SETTINGS_FILENAME {
            get {
                return ((string)(this["SETTINGS_FILENAME"]));
            }
        }
    }
}
