/*
 * Settings page for automatic mode: it lists the auto profiles held in a temporary UserSettings
 * object, listens to raw input from the shared device manager to show the mouse that last sent
 * input, and lets the user add that mouse as a profile or open a selection dialog. Every add or
 * remove goes to the UserSettings object first and is followed by a full rebuild of the list, so
 * the panel follows the settings. Child rows and the selection dialog are handed this control as a
 * back reference.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

using MSMTray.Mouse;

namespace MSMTray.GUI.SettingDialog.AutomodeModule
{
    /// <summary>
    /// Interaktionslogik für WPF_Settings_AutomodeMain.xaml
    /// </summary>
    public partial class WPF_Settings_AutomodeMain : UserControl
    {
        private Settings.UserSettings tmpUserSettings;

        private RawInputPointerDeviceManager mgr = null;
        private RawMouseInfo currentMouse = null;


        public WPF_Settings_AutomodeMain(Settings.UserSettings tmpUserSettings,RawInputPointerDeviceManager mgr)
        {
            InitializeComponent();

            this.tmpUserSettings = tmpUserSettings;

            this.mgr = mgr;
            this.mgr.resetLastMouse();
            // From here on each raw input event runs OnRawInputEvent, which updates currentMouse
            // and the two labels.
            this.mgr.RawInputEvent += new RawInputPointerEventHandler(OnRawInputEvent);

            fillAutoProfileList();

            // Captions are looked up by this class's name plus each control's name, so renaming a
            // control in XAML changes its translation key.
            this.button_add_current_mouse.Content = MSMTray.Language.LanguageBuffer.Instance.getTranslation(this.GetType().Name, this.button_add_current_mouse.Name);
            this.button_show_mouse_select_dialog.Content = MSMTray.Language.LanguageBuffer.Instance.getTranslation(this.GetType().Name, this.button_show_mouse_select_dialog.Name);
            this.label_last_moved_mouse.Content = MSMTray.Language.LanguageBuffer.Instance.getTranslation(this.GetType().Name, this.label_last_moved_mouse.Name);
        }

        /// <summary>
        /// Unsubscribes the raw input handler; a new delegate over the same method removes the
        /// earlier one because delegates compare by target and method.
        /// </summary>
        ~WPF_Settings_AutomodeMain()
        {
            try
            {
                mgr.RawInputEvent -= new RawInputPointerEventHandler(OnRawInputEvent);
            }
            catch (NullReferenceException)
            {
                //Just in case that mgr is null without a instance
            }
        }

        private void fillAutoProfileList()
        {
            // Clears every row before re-adding, so each call rebuilds the list from scratch; two
            // profiles give four children, each row followed by its separator.
            this.stackPanel_autoprofile.Children.RemoveRange(0, this.stackPanel_autoprofile.Children.Count);

            Separator separator = null;

            foreach (AutoProfile profile in this.tmpUserSettings.AutoProfiles)
            {
                this.stackPanel_autoprofile.Children.Add(new WPF_Settings_AutoProfil(profile, this));

                separator = new Separator();
                separator.Width = 400;
                separator.Padding = new Thickness(3);
                this.stackPanel_autoprofile.Children.Add(separator);
            }
        }

        public void addAutoProfile(RawMouseInfo rmi)
        {
            // The change is written to the temporary settings before the rebuild, so the rebuilt
            // rows already show it.
            this.tmpUserSettings.addAutoProfile(rmi);
            fillAutoProfileList();
        }

        public void removeAutoProfile(AutoProfile ap)
        {
            this.tmpUserSettings.removeAutoProfile(ap);
            fillAutoProfileList();
        }

        private void button_add_current_mouse_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // currentMouse stays null until the first raw input event arrives, so before that the
            // button does nothing.
            if (currentMouse != null)
            {
                this.addAutoProfile(currentMouse);
            }
        }

        private void button_show_mouse_select_dialog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // ShowDialog blocks until the dialog closes; the dialog gets the same manager and this
            // control.
            WPF_Automode_Mouse_Select wpf_automode_mouse_select = new WPF_Automode_Mouse_Select(this.mgr,this);
            wpf_automode_mouse_select.ShowDialog();
        }

        private void button_cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only rebuilds the rows from the temporary settings; adds and removes were already
            // written there, so they stay.
            fillAutoProfileList();
        }

        public void OnRawInputEvent(object sender, RawMouseInputEventArgs e)
        {
            // Keeps the latest event's mouse info for the add button; the labels show its product,
            // vendor and hardware ID.
            currentMouse = e.info;

            label_CurrentMouse.Content =(e.info.ProductName + " - " + e.info.VendorName);
            label_currentMouseID.Content = e.info.HardwareID;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }
    }

}
