namespace MSMTray.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ConstStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ConstStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MSMTray.Properties.ConstStrings", typeof(ConstStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AUTOSTART_APP_KEYNAME {
            get {
                return ResourceManager.GetString("AUTOSTART_APP_KEYNAME", resourceCulture);
            }
        }
        
        internal static string AUTOSTART_RUN_LOCATION {
            get {
                return ResourceManager.GetString("AUTOSTART_RUN_LOCATION", resourceCulture);
            }
        }
        
        internal static string MUTEX_INSTANCE_NAME {
            get {
                return ResourceManager.GetString("MUTEX_INSTANCE_NAME", resourceCulture);
            }
        }

        internal static string SETTINGS_FILENAME {
            get {
                return ResourceManager.GetString("SETTINGS_FILENAME", resourceCulture);
            }
        }
    }
}
