/*
 * Runs the mouse-speed tray application. Main admits one instance through a named mutex, builds
 * MSMTrayApp and runs a message loop with no main form. The constructor sets up logging, settings,
 * icons, a hidden window for raw mouse input and the tray icon and menu. It then loads settings,
 * subscribes to speed, settings-save and system-preference events, and can start an update check
 * thread. With auto mode on, raw input events match the device's hardware ID against the auto
 * profiles and set the global mouse speed. A manual profile from the menu turns auto mode off and
 * sets the speed directly.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;

using Microsoft.Win32;
using MSMTray.IconFactory;
using MSMTray.Mouse;
using MSMTray.Settings;
using MSMTray.GUI;
using MSMTray.GUI.SettingDialog;
using MSMTray.Update;


namespace MSMTray
{
    public class MSMTrayApp
    {

        #region fields

        /// <summary>
        /// Folder of the executable; the log and settings file paths are built from it.
        /// </summary>
        private string applicationPath = null;

        /// <summary>
        /// Live settings; replaced by a deep copy on every saveSettings call.
        /// </summary>
        private UserSettings settings = null;

        private NotifyIcon notico = null;
        /// <summary>
        /// Second tray icon, created only with the /i switch, that cycles through all speed icons.
        /// </summary>
        private NotifyIcon iconTestNotico = null;

        /// <summary>
        /// Drives the /i icon cycle every 500 ms; its counter runs from 1 to 40.
        /// </summary>
        private System.Timers.Timer debugIconChangeTimer = null;
        private int debugIconChangeCounter = 0;

        private TrayIconFactory trayicons = null;

        /// <summary>
        /// Never shown; it exists only to give the raw input manager a window handle.
        /// </summary>
        private Form rawHeandleForm = null;

        private RawInputPointerDeviceManager mgr = null;

        private bool debugmode = false;

        private Dictionary<String, String> argsDictionary = null;

        /// <summary>
        /// Kept in a static field so the mutex stays referenced, and its name stays taken, while
        /// the process runs.
        /// </summary>
        private static Mutex instanceMutex = null;
        
        #endregion
        
        
        #region Properties->
        
        public string ApplicationPath
        {
            get
            {
                return this.applicationPath;
            }
        }
        
        /// <summary>
        /// The setter only swaps the reference; nothing is saved and the tray is not updated.
        /// </summary>
        public UserSettings Settings
        {
            get
            {
                return this.settings;
            }
            set
            {     
                this.settings = value;
            }
        }

        public NotifyIcon Notico
        {
            get
            {
                return this.notico;
            }
        }

        public TrayIconFactory Trayicons
        {
            get
            {
                return this.trayicons;
            }
            set
            {
                this.trayicons = value;
            }
        }

        public bool Debugmode
        {
            get
            {
                return this.debugmode;
            }
        }

        public Dictionary<String, String> ArgsDictionary
        {
            get
            {
                return this.argsDictionary;
            }
        }

        #endregion
        
        
        
        #region Construct->

        /// <summary>
        /// Windows Forms dialogs and the message loop need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] astrArg)
        {
            // Each argument becomes a lower-cased key with an empty value, so "/R" matches "/r"; a
            // repeated switch makes ToDictionary throw.
            Dictionary<String, String> argsDict = astrArg.ToDictionary(k => k.ToLower(), v => "");

            
            if(MSMTrayApp.isFirstAppInstance() == true)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                
                // The unused local is enough, because the instance stays reachable through the
                // static events and the message filter it registers.
                MSMTrayApp obj = new MSMTrayApp(argsDict, Application.StartupPath);
                // Runs the message loop without a form; it ends only through Application.Exit,
                // which the Quit menu item reaches via exitApp.
                Application.Run();
            }
            else
            {
                // A second instance shows a message and Main returns without starting a message
                // loop.
                MessageBox.Show("App Still Running!");
                Application.Exit();
            }
        }
        
        public MSMTrayApp(Dictionary<String, String> args, string appPath)
        {
        
            this.argsDictionary = args;
            
            //application path
            this.applicationPath = appPath;
            
            //init loger
            FileLogger.init(this.applicationPath + "\\error_log.txt", 0);

            //init settings
            this.settings = new UserSettings(this.applicationPath + "\\" + Properties.const_values.Default.SETTINGS_FILENAME);

            
            //init Icons
            this.trayicons = new TrayIconFactory();


            //clean startup
            if (this.argsDictionary.ContainsKey("/r"))
            {
                // /r writes the defaults to the file before anything reads it, so the loadSettings
                // call below picks them up.
                this.settings.setDefault();
                this.settings.save();
            }


            //set debugmode
            this.debugmode = this.argsDictionary.ContainsKey("/d");

        
            //init icon testcontrol
            if (this.argsDictionary.ContainsKey("/i"))
            {
                //init icon test control
                this.iconTestNotico = new NotifyIcon();
                // Starts with the off icon; the timer then replaces it twice a second.
                this.iconTestNotico.Icon = Properties.Resources.Icon_off;
                this.iconTestNotico.Visible = true;
                
                //init icon test
                debugIconChangeCounter = 1;
                debugIconChangeTimer = new System.Timers.Timer();
                // System.Timers.Timer raises Elapsed on a pool thread, not on the message loop
                // thread.
                debugIconChangeTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnIconChangeTimerTick);
                debugIconChangeTimer.Interval = 500;
                debugIconChangeTimer.Enabled = true;
            }
            
            
            // Starts with "de"; loadSettings switches to the stored language. The calls below must
            // keep their order, because loadSettings calls toggleAutoMode. That needs mgr from
            // initMouseRawInput and, through saveSettings, the notico that initTray builds.
            Language.LanguageBuffer.Initialize("de");


            //init mouse raw input
            this.initMouseRawInput();
            
            //init tray obj
            this.initTray();
            
            //load settings
            this.loadSettings();


            //Subscribe to MouseSpeedChangeEvent
            MouseSpeed.SpeedChange += new SpeeChangeEventHandler(OnSpeedChanged);
            //Subscribe to Form_Settings
            WPF_Form_Settings.SaveSettings += new SaveSettingsEventHandler(OnSettingsSave_Click);
            //Subscribe to systeminfoChanged
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);

            
            //start update check as backgroundthread
            if (this.settings.UpdateCheck)
            {
                // The check runs on its own thread so startup and the tray are not held up while
                // the server answers.
                ThreadStart tstart = () =>
                {
                    // As a background thread it does not keep the process alive once the message
                    // loop has ended.
                    Thread.CurrentThread.IsBackground = true;
                    try
                    {
                        CurrentVersion cv = Updater.checkUpdates();
                        // The running assembly's version string is compared with the server's
                        // version; the prompt appears only when Updater.isNewer reports the server
                        // one as newer.
                        if (Updater.isNewer(Assembly.GetExecutingAssembly().GetName().Version.ToString(), cv.version))
                        {
                            if (MessageBox.Show("New Version available!\n\n" + 
                                    Assembly.GetExecutingAssembly().GetName().Version.ToString() + " --> " + cv.version + "\n\n" + 
                                    cv.Info + "\n\n\n" +
                                    "Open Download Page Now?", 
                                    "new Update available", 
                                    MessageBoxButtons.YesNo, 
                                    MessageBoxIcon.Information) ==  DialogResult.Yes)
                            {
                                // Yes opens the download location the server returned.
                                Process.Start(cv.DownloadLocation);
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any exception in the check, the prompt or the browser start ends in this
                        // one message.
                        MessageBox.Show("Updateserver not found!");
                    }
                    
                }
                ;
                new Thread(tstart).Start();
            }
            
        }

        #endregion
        
        #region Init->

        private void initMouseRawInput()
        {
            this.rawHeandleForm = new Form();
            this.rawHeandleForm.Hide();
            
            // Reading Handle forces the hidden form's window to exist, so the manager gets a real
            // window handle.
            this.mgr = new RawInputPointerDeviceManager(this.rawHeandleForm.Handle, 500);
            
            // As a message filter the manager sees window messages from the application loop
            // before they are dispatched.
            Application.AddMessageFilter(this.mgr);
        }

        private void initTray()
        {
            //tray
            this.notico = new NotifyIcon();
            this.notico.Text = "Right-click for menu!";
            this.notico.Visible = true;
            // The menu gets the debug flag, the current settings and both click handlers;
            // saveSettings replaces it whenever settings are saved.
            this.notico.ContextMenuStrip = new TrayContextMenu(this.debugmode, this.settings, this.OntoolStripMenuItem_Click, this.OnToolStripMenuItemProfile_Click);
            // Placeholder until updateTrayicon picks the icon for the current speed.
            this.notico.Icon = Properties.Resources.Icon_off;

            //set icon
            this.updateTrayicon();
        }

        #endregion
        
        #region tray
        
        public void updateTrayicon()
        {
            // The icon depends on the system-wide mouse speed and on whether auto mode is on. It
            // is redrawn after speed-change events, mouse preference changes, saves and auto mode
            // toggles.
            notico.Icon = this.trayicons.getTraySpeedIcon(MouseSpeed.get_global_speed(), this.settings.Automode);
        }

        #endregion
        
        #region Eventhandler->
        
        private void OntoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Dispatches on the clicked item's Name; names not listed here are ignored.
            switch (((ToolStripMenuItem)sender).Name)
            {

                case "toolStripMenuItem_auto":

                    // The auto item flips the current state, which also saves it.
                    toggleAutoMode(!this.settings.Automode);

                    break;

                case "toolStripMenuItem_settings":

                    showSettingDialog();

                    break;

                case "toolStripMenuItem_debug":

                    showDeviceDebugInfoForm();

                    break;

                case "toolStripMenuItem_about":

                    new MSMTray.GUI.AboutBox().Show();

                    break;

                case "toolStripMenuItem_quit":

                    exitApp();

                    break;
            }
        }

        private void OnSpeedChanged(MouseSpeedInfoEventArgs e)
        {
            updateTrayicon();
        }

        private void OnSettingsSave_Click(SaveSettingsEventArgs e)
        {
            // The settings dialog's object goes through saveSettings, which stores a copy, writes
            // the file and rebuilds the menu and icon before the language is switched.
            saveSettings(e.settings);
            Language.LanguageBuffer.Instance.changeLangauge(this.settings.Language);
        }

        private void OnUserPreferenceChanged(Object source, UserPreferenceChangedEventArgs e)
        {
            // Other preference categories are ignored.
            if (e.Category == UserPreferenceCategory.Mouse)
            {
                updateTrayicon();
            }
        }

        #endregion
        
        #region RawMouseEventHandler
        
        public void OnRawInputEvent(Object sender, RawMouseInputEventArgs e)
        {
            // Every auto profile whose HardwareID matches the event's device sets the speed. With
            // several matches the last one's speed stays, and a balloon appears for each match.
            foreach (AutoProfile p in this.settings.AutoProfiles)
            {
                if (e.info.HardwareID == p.HardwareID)
                {
                    MouseSpeed.set_global_speed(p.Speed);

                    if (this.settings.Ballooninfo)
                    {
                        // The balloon names the applied profile and is given a 2000 ms timeout.
                        this.notico.ShowBalloonTip(2000, "speed changed", p.Name, ToolTipIcon.Info);
                    }
                }
            }
        }
        
        #endregion
        
        #region handle Form_Settings->
        
        public void showSettingDialog()
        {
            // The dialog edits a deep copy, so the live settings change only when a save returns
            // through the SaveSettings event into OnSettingsSave_Click.
            using (Form_settings fs = new Form_settings(this.debugmode, this.settings.deepCopy(), this.mgr, 670, 635))
            {
                fs.ShowDialog();
            }
        }

        #endregion
        
        #region handle Settings->
        
        public void loadSettings()
        {
            try
            {
                // After an access or missing-file error a message is shown and the settings keep
                // the values they already held; the code below applies them either way.
                this.settings.load_v2();
            }
            catch(UnauthorizedAccessException e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(FileNotFoundException)
            {
                MessageBox.Show("Settings not Found, start with default settings.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.trayicons.changeColor(this.settings.AutoIconColor, this.settings.ManualIconColor);
            // toggleAutoMode calls saveSettings, so loading ends by writing the settings file and
            // replacing this.settings with a copy.
            this.toggleAutoMode(this.settings.Automode);
            Language.LanguageBuffer.Instance.changeLangauge(this.settings.Language);
            
        }

        public void saveSettings(UserSettings settings)
        {
            // The app keeps its own copy, so later edits to the caller's object do not reach the
            // live settings.
            this.settings = settings.deepCopy();
            
            try
            {
                // The caller's object is written, not the stored copy; only
                // UnauthorizedAccessException is caught here.
                settings.save();
            }
            catch (System.UnauthorizedAccessException e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            // The menu is rebuilt from the caller's object, not from the stored copy.
            this.notico.ContextMenuStrip = new TrayContextMenu(this.debugmode, settings, this.OntoolStripMenuItem_Click, this.OnToolStripMenuItemProfile_Click);
            
            this.trayicons.changeColor(settings.AutoIconColor, settings.ManualIconColor);
            updateTrayicon();
        }
        
        #endregion
        
        #region handle Automode->

        public void toggleAutoMode(bool activate)
        {
            if(activate == true)
            {
                // While subscribed, every raw input event from the manager runs the profile lookup
                // in OnRawInputEvent.
                this.mgr.RawInputEvent += new RawInputPointerEventHandler(OnRawInputEvent);
                this.mgr.resetLastMouse();
            }
            else
            {
                // Unsubscribing with a new delegate works because delegates with the same target
                // and method compare equal.
                this.mgr.RawInputEvent -= new RawInputPointerEventHandler(OnRawInputEvent);
            }


            // The flag is stored and saved so the next start restores the same mode through
            // loadSettings.
            this.settings.Automode = activate;
            saveSettings(this.settings);
            
            updateTrayicon();
        }
        
        #endregion
        
        #region handle manual Profils ->
        
        private void OnToolStripMenuItemProfile_Click(object sender, EventArgs e)
        {
            // The sender must be a toolStripMenuItemProfile; its Profile is applied.
            activateProfil(((MSMTray.GUI.toolStripMenuItemProfile)sender).Profile);
        }

        public void activateProfil(ManualProfile p)
        {
            // Auto mode goes off first so raw input events no longer override the manual speed.
            toggleAutoMode(false);
            MouseSpeed.set_global_speed(p.Speed);
        }
        
        #endregion
        
        #region handle exit->
        
        public void exitApp()
        {
            // Disposing the icon takes it off the tray right away instead of leaving it until the
            // process ends.
            this.notico.Dispose();
            Application.Exit();
        }

        #endregion

        #region handle single instance->

        static bool isFirstAppInstance()
        {
            bool createdNew;
            // Ownership is not requested; createdNew is true only when no other process in the
            // session has opened this name, because the "Local\" name is per session.
            instanceMutex = new Mutex(false, Properties.const_values.Default.MUTEX_INSTANCE_NAME, out createdNew);
            return createdNew;
        }

        #endregion
        
        #region AutostartEntry handling ->
        
        public static void setAutoStart(bool set)
        {
            // CreateSubKey opens the Run key under the current user, creating it if needed, with
            // write access.
            using (RegistryKey runKey = Registry.CurrentUser.CreateSubKey(MSMTray.Properties.const_values.Default.AUTOSTART_RUN_LOCATION))
            {
                if (set)
                {
                    // Stores the executable's full path so isAutoStartEnabled can compare against
                    // it.
                    runKey.SetValue(MSMTray.Properties.const_values.Default.AUTOSTART_APP_KEYNAME, Application.ExecutablePath);
                }
                else
                {
                    // DeleteValue with only a name throws when the entry does not exist.
                    runKey.DeleteValue(MSMTray.Properties.const_values.Default.AUTOSTART_APP_KEYNAME);
                }
            }
        }

        public static bool isAutoStartEnabled()
        {
            string keyvalue;
            using (RegistryKey runKey = Registry.CurrentUser.OpenSubKey(MSMTray.Properties.const_values.Default.AUTOSTART_RUN_LOCATION))
            {
                // A missing Run key means no autostart entry.
                if (runKey == null)
                {
                    return false;
                }
            
                keyvalue = (string) runKey.GetValue(MSMTray.Properties.const_values.Default.AUTOSTART_APP_KEYNAME);
            }
            if (keyvalue == null)
            {
                return false;
            }
            else
            {
                // Counts as enabled only when the stored path equals this executable's path
                // exactly, so an entry pointing at another location reads as disabled.
                return (keyvalue == Application.ExecutablePath);
            }
        }
        
        #endregion
        
        #region inputdevice debug info ->
        public void showDeviceDebugInfoForm()
        {
            Form debugForm = new Form();
            debugForm.Size = new Size(200, 300);

            System.Windows.Forms.RichTextBox richTextBox = new System.Windows.Forms.RichTextBox();
            // The text is built once when the window opens and is not refreshed.
            richTextBox.Text = this.getDeviceDebugInfos();
            richTextBox.Dock = DockStyle.Fill;
            richTextBox.DetectUrls = false;
            richTextBox.ReadOnly = true;
            richTextBox.Font = new Font(new FontFamily(System.Drawing.Text.GenericFontFamilies.Monospace), 10, FontStyle.Regular);

            debugForm.Controls.Add(richTextBox);
            debugForm.Show();
        }

        public string getDeviceDebugInfos()
        {
            string str = "";
            
            //RAW mouse device info
            str += "----------------\r\n";
            str += "RAW Mouse Device\r\n";
            str += "----------------\r\n\r\n\r\n";

            // The raw input section is the text the manager returns for its devices.
            str += this.mgr.getInputDevices();

            str += "\r\n\r\n";

            //WMI Win32 pointingdevice info
            str += "------------------------\r\n";
            str += "WMI Win32_PointingDevice\r\n";
            str += "------------------------\r\n\r\n\r\n";

            // Both the searcher and the result collection are disposed after the loop.
            using (ManagementObjectSearcher win32_searcher = new ManagementObjectSearcher("Select * from Win32_PointingDevice"))
            using (ManagementObjectCollection devices = win32_searcher.Get())
            {
                foreach (ManagementObject obj in devices)
                {
                    // A missing property cast to string is null, which concatenates as empty text.
                    str += (string)obj.GetPropertyValue("Manufacturer") + "  -  " + (string)obj.GetPropertyValue("Name") + "  -  " + (string)obj.GetPropertyValue("DeviceID") + "\n";
                    // Appends the device's full MOF text after the summary line.
                    str += obj.GetText(TextFormat.Mof) + "\r\n";
                }
            }

            return str;
        }
        #endregion

        #region icon color test timer -->
        private void OnIconChangeTimerTick(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Keeps the counter in 1..40, restarting at 1 after 40 or whenever it is outside that
            // range.
            if(debugIconChangeCounter <= 0 || debugIconChangeCounter >= 41)
            {
            	debugIconChangeCounter = 1;
            }

            if (debugIconChangeCounter >= 1  && debugIconChangeCounter <= 20)
            {
            	// Ticks 1–20 show the auto-mode icon for speeds 1 to 20.
            	iconTestNotico.Icon = this.trayicons.getTraySpeedIcon(debugIconChangeCounter, true);			
            }
            if (debugIconChangeCounter >= 21 && debugIconChangeCounter <= 40)
            {
            	// Ticks 21–40 show manual icons; for example, tick 25 gives speed 5 with auto mode
            	// off. A full cycle is 40 ticks of 500 ms, or 20 seconds.
            	iconTestNotico.Icon = this.trayicons.getTraySpeedIcon(debugIconChangeCounter -20, false);			
            }

            debugIconChangeCounter++;
        }
        #endregion
        
    }
}
