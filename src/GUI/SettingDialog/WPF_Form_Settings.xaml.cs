/*
 * Builds the settings user control that Form_settings hosts. The constructor hands one
 * UserSettings object to the manual and automode modules, binds the check boxes to it, and loads
 * the language list and colours from it. It also subscribes to system, speed and language events
 * and unsubscribes them when the host form closes. Checkbox and colour edits write straight into
 * that object. Save copies in the chosen language, raises the static SaveSettings event with the
 * object and closes the form. Cancel only closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using Microsoft.Win32;
using MSMTray.Settings;
using MSMTray.Mouse;
using MSMTray.Language;
using MSMTray.GUI.SettingDialog.ManualProfileModule;
using MSMTray.GUI.SettingDialog.AutomodeModule;
using MSMTray.Mouse.Struct;
using Xceed.Wpf.Toolkit;

namespace MSMTray.GUI.SettingDialog
{
    /// <summary>
    /// Interaktionslogik für WPF_Form_Settings.xaml
    /// </summary>
    public partial class WPF_Form_Settings : UserControl
    {
        /// <summary>
        /// The event is static, so every subscriber receives saves from any dialog instance. With
        /// no subscriber, the save button does nothing.
        /// </summary>
        public static event SaveSettingsEventHandler SaveSettings;

        /// <summary>
        /// The same instance is edited by the sub-modules, the bound check boxes and the colour
        /// handlers. Cancel does not undo those edits on it.
        /// </summary>
        private UserSettings tmpUserSettings = null;
        private WPF_Settings_ManualProfileMain manualProfileModule = null;
        private WPF_Settings_AutomodeMain autoprofileModule = null;

        private Form_settings parentForm = null;

        private bool debugmode = false;


        /// <summary>
        /// Builds the main structure of the UI Settings dialog.
        /// Different config modules will only be initialized (and also only drawn)
        /// </summary>
        /// <param name="debugmode">allows the enabling of the debug tab</param>
        /// <param name="parent">hosting settings dialog</param>
        /// <param name="tmpUserSettings">holds the settings. The change-events of this module will change this var</param>
        /// <param name="mgr">Pointing device info manager for querying device infor by selection from a dropdown list</param>
        public WPF_Form_Settings(bool debugmode, Form_settings parent, UserSettings tmpUserSettings, RawInputPointerDeviceManager mgr)
        {
            this.tmpUserSettings = tmpUserSettings;
            parentForm = parent;
            this.debugmode = debugmode;

            // This must run before any named XAML element, such as the grids and the combo box, is
            // used, because those fields are only assigned here.
            InitializeComponent();

            manualProfileModule = new WPF_Settings_ManualProfileMain(tmpUserSettings);
            grid_ManualProfileModule.Children.Add(manualProfileModule);

            autoprofileModule = new WPF_Settings_AutomodeMain(tmpUserSettings, mgr);
            grid_AutomodeModule.Children.Add(autoprofileModule);


            // Each language entry is read as a DictionaryEntry: its Value becomes the display name
            // and its Key the code.
            comboBox1_Language.ItemsSource = LanguageBuffer.Instance.Languages.Cast<System.Collections.DictionaryEntry>()
                .Select(l => new LanguageComboBoxElement((string)l.Value, (string)l.Key)).ToList();
            comboBox1_Language.SelectedValue = tmpUserSettings.Language;

            // IsChecked binds two-way by default, so toggling the box sets the Ballooninfo
            // property on the settings object at once.
            checkBox_balloon_info.DataContext = tmpUserSettings;
            checkBox_balloon_info.SetBinding(CheckBox.IsCheckedProperty, "Ballooninfo");

            checkBox_updatecheck.DataContext = tmpUserSettings;
            checkBox_updatecheck.SetBinding(CheckBox.IsCheckedProperty, "UpdateCheck");

            // Set color picker color
            colorPicker_auto.SelectedColor = convertColorSettingsToPicker(tmpUserSettings.AutoIconColor);
            colorPicker_manual.SelectedColor = convertColorSettingsToPicker(tmpUserSettings.ManualIconColor);


            // Bind changes of mouse speed settings to recall of displaying of current speed info
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
            

            MouseSpeed.SpeedChange += new SpeeChangeEventHandler(OnSpeedChanged);

            LanguageBuffer.LanguageChange += new LanguageChangeEventHandler(setLanguage);

            // These events outlive the dialog, so its handlers leave them when the hosting form closes.
            parentForm.FormClosed += (sender, e) =>
            {
                // Removing a newly created delegate works because delegate equality compares the
                // target and the method, so it matches the handler that was added earlier.
                SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
                MouseSpeed.SpeedChange -= new SpeeChangeEventHandler(OnSpeedChanged);
                LanguageBuffer.LanguageChange -= new LanguageChangeEventHandler(setLanguage);
                mgr.RawInputEvent -= new RawInputPointerEventHandler(autoprofileModule.OnRawInputEvent);
            };

            // update mouse speed info label
            updateCurrentSpeedLable();

            // This sets the texts once for the current language. Later changes arrive through the
            // LanguageChange subscription above.
            setLanguage();


            if (!debugmode)
            {
                // Index 2 is the third tab in XAML order. The debug tab must stay third for this
                // removal to hit it.
                tabControl_Mode.Items.RemoveAt(2);
            }

        }

        /// <summary>
        /// Looks up each listed control's text under this class's name as the ID. A newly added
        /// labelled control must be listed here, or it keeps its XAML text after a language change.
        /// </summary>
        private void setLanguage()
        {
            String lang_ID = this.GetType().Name;

            LanguageBuffer.Instance.setLanguage(lang_ID, button_save_settings);
            LanguageBuffer.Instance.setLanguage(lang_ID, button_cancel);

            LanguageBuffer.Instance.setLanguage(lang_ID, lable_currspeed_headline);
            LanguageBuffer.Instance.setLanguage(lang_ID, label_gs_Language);
            LanguageBuffer.Instance.setLanguage(lang_ID, label_gs_IconMethode);
            LanguageBuffer.Instance.setLanguage(lang_ID, label_gs_ic_auto_off);
            LanguageBuffer.Instance.setLanguage(lang_ID, label_gs_ic_auto_on);

            LanguageBuffer.Instance.setLanguage(lang_ID, checkBox_balloon_info);
            LanguageBuffer.Instance.setLanguage(lang_ID, checkBox_updatecheck);

            LanguageBuffer.Instance.setLanguage(lang_ID, tabitem_manualmode);
            LanguageBuffer.Instance.setLanguage(lang_ID, tabitem_automode);
        }


        /// <summary>
        /// Current mouse speed was changed
        /// </summary>
        /// <param name="speed"></param>
        private void OnSpeedChanged(MouseSpeedInfoEventArgs speed)
        {
            // The event argument is ignored. The label rereads the global speed, so this handler
            // and the preference handler show the same value.
            updateCurrentSpeedLable();
        }

        /// <summary>
        /// Maus Speed settings were changed (somewhere)
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnUserPreferenceChanged(object source, UserPreferenceChangedEventArgs e)
        {
            // Other preference categories, such as colour or desktop changes, leave the label
            // untouched.
            if (e.Category == UserPreferenceCategory.Mouse)
            {
                updateCurrentSpeedLable();
            }
        }

        /// <summary>
        /// Updates the current mous speed info label
        /// </summary>
        public void updateCurrentSpeedLable()
        {
            lable_CurrentSpeed.Content = MouseSpeed.get_global_speed();
        }


        private void button2_Click(object sender, RoutedEventArgs e)
        {

            String msg = "";
            // Walks the whole visual tree of this control and adds each button's name on its own
            // line. Unnamed buttons produce empty lines.
            foreach (Button t in FindVisualChildren<Button>(this))
            {
                msg += t.Name+"\n";
            }

            // The list is shown in a separate, modeless WinForms window with a read-only monospace
            // text box.
            System.Windows.Forms.Form fr = new System.Windows.Forms.Form();
            fr.Size = new System.Drawing.Size(200, 300);
            System.Windows.Forms.RichTextBox txt_box = new System.Windows.Forms.RichTextBox();
            txt_box.Text = msg;
            txt_box.Dock = System.Windows.Forms.DockStyle.Fill;
            txt_box.DetectUrls = false;
            txt_box.ReadOnly = true;
            txt_box.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 10, System.Drawing.FontStyle.Regular);

            fr.Controls.Add(txt_box);
            fr.Show();


        }


        /// <summary>
        /// Converter for colors from drawing.color to windows color
        /// </summary>
        /// <param name="color">drawing color</param>
        /// <returns>windows.media color</returns>
        private System.Windows.Media.Color convertColorSettingsToPicker(System.Drawing.Color color)
        {
            // Both colour types use 8-bit channels, so copying alpha, red, green and blue one for
            // one loses nothing. The reverse converter below works the same way.
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Converter for colors from windows color to drawing.color 
        /// </summary>
        /// <param name="color">windows.media color</param>
        /// <returns>drawing color</returns>
        private System.Drawing.Color convertColorPickerToSettings(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }


        private void label2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The address is passed to Process.Start, which opens it with the system's default
            // handler.
            Process.Start("http://www.author-homepage.example");
        }

        private void button_save_settings_Click(object sender, RoutedEventArgs e)
        {
            if (SaveSettings != null)
            {             
                // The language is copied into the settings only here, at save time, unlike the
                // check boxes and colours, which update immediately.
                tmpUserSettings.Language = comboBox1_Language.SelectedValue.ToString();
                SaveSettings(new SaveSettingsEventArgs(tmpUserSettings));
                // Closing the host form raises FormClosed, which removes the event subscriptions
                // added in the constructor.
                parentForm.Close();
            }
        }

        private void colorPicker_manual_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            tmpUserSettings.ManualIconColor = convertColorPickerToSettings(colorPicker_manual.SelectedColor);
        }

        private void colorPicker_auto_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            tmpUserSettings.AutoIconColor = convertColorPickerToSettings(colorPicker_auto.SelectedColor);
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            new SystemInfoBrowserForm().Show();
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            parentForm.Close();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Yields matches lazily in depth-first pre-order: each child is tested, then its whole
        /// subtree is searched before the next sibling. For a grid holding button A, which contains
        /// a text block, followed by button B, asking for buttons yields A and then B. A null root
        /// yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
