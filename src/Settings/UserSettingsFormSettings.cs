/*
 * Holds the size of a settings window and whether each of its three expanders, for general
 * settings, manual profile and auto mode, is open.
 */
namespace MSMTray.Settings
{
    internal class UserSettingsFormSettings
    {
        /// <summary>
        /// Gives 100 by 100 with all three expanders open; the false field initialisers run first
        /// and are overwritten here.
        /// </summary>
        public UserSettingsFormSettings()
        {
            this.width = 100;
            this.high = 100;

            this.expanderGeneralSettings = true;
            this.expanderManualProfile = true;
            this.expanderAutoMode = true;
        }

        /// <summary>
        /// Values are stored as given, with no range check, so zero or negative sizes are kept.
        /// </summary>
        public UserSettingsFormSettings(int width, int high,bool expanderGeneralSettings,bool expanderManualProfile,bool expanderAutoMode)
        {
            this.width = width;
            this.high = high;
            this.expanderGeneralSettings = expanderGeneralSettings;
            this.expanderManualProfile = expanderManualProfile;
            this.expanderAutoMode = expanderAutoMode;
        }

        private int width;

        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        private int high;

        public int High
        {
            get { return high; }
            set { high = value; }
        }

        /// <summary>
        /// Both constructors assign every field, so these false initialisers never survive
        /// construction.
        /// </summary>
        private bool expanderGeneralSettings = false;

        public bool ExpanderGeneralSettings
        {
            get { return expanderGeneralSettings; }
            set { expanderGeneralSettings = value; }
        }
        private bool expanderManualProfile = false;

        public bool ExpanderManualProfile
        {
            get { return expanderManualProfile; }
            set { expanderManualProfile = value; }
        }
        private bool expanderAutoMode = false;

        public bool ExpanderAutoMode
        {
            get { return expanderAutoMode; }
            set { expanderAutoMode = value; }
        }
    }
}
