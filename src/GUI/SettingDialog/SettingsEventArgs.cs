using System;
using MSMTray.Mouse;
using MSMTray.Settings;

namespace MSMTray.GUI.SettingDialog
{
    public delegate void SaveSettingsEventHandler(SaveSettingsEventArgs EventInfo);

    /// <summary>
    /// Since the settings are a central data source it is not durable to copy the data
    /// it is better to send a reference to the gui.
    /// </summary>
    public class SaveSettingsEventArgs : EventArgs
    {
        public UserSettings settings;
        public RawInputPointerDeviceManager mouse_input_device_manager;
        /// <summary>
        /// Both arguments are stored exactly as given, and null is accepted.
        /// </summary>
        public SaveSettingsEventArgs(UserSettings aktUserSettings, RawInputPointerDeviceManager rpim)
        {
            this.settings = aktUserSettings;
            this.mouse_input_device_manager = rpim;
        }

        /// <summary>
        /// Holds the same settings reference, not a copy.
        /// </summary>
        public SaveSettingsEventArgs(UserSettings settings)
            : base()
        {
            this.settings = settings;
        }

    }
}
