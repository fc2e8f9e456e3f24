/*
 * Lets the user pick mouse devices from a list and pass them to the automode settings window. The
 * constructor builds three translated columns bound to vendor, product and hardware ID, fills the
 * list from the device manager and translates the buttons. Add hands each selected device to the
 * parent window and closes, refresh reloads the list, and add is enabled only while something is
 * selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using MSMTray.Mouse;
using MSMTray.Language;
using MSMTray.Settings;

namespace MSMTray.GUI.SettingDialog.AutomodeModule
{
    public partial class WPF_Automode_Mouse_Select : Window
    {
        RawInputPointerDeviceManager mgr;
        UserSettings tmpUserSettings;
        WPF_Settings_AutomodeMain parentFormSettings;

        public WPF_Automode_Mouse_Select(RawInputPointerDeviceManager mgr, WPF_Settings_AutomodeMain parentFormSettings)
        {
            this.InitializeComponent();
            this.mgr = mgr;
            this.parentFormSettings = parentFormSettings;

            //*************************************//

            GridViewColumn cb1 = new GridViewColumn();
            // Each header is looked up with this window's type name as region and a per-column
            // key, so the language file needs an entry for each.
            cb1.Header = LanguageBuffer.Instance.getTranslation(this.GetType().Name, "column1.Header");
            // NaN is the WPF value that sizes a column to its content.
            cb1.Width = double.NaN;
            cb1.DisplayMemberBinding = new Binding("VendorName");

            GridViewColumn cb2 = new GridViewColumn();
            cb2.Header = LanguageBuffer.Instance.getTranslation(this.GetType().Name, "column2.Header");
            cb2.Width = 1000;
            cb2.DisplayMemberBinding = new Binding("ProductName");


            GridViewColumn cb3 = new GridViewColumn();
            cb3.Header = LanguageBuffer.Instance.getTranslation(this.GetType().Name, "column3.Header");
            cb3.DisplayMemberBinding = new Binding("HardwareID");


            GridViewColumnCollection cbcoll = ((GridView)listview1.View).Columns;
            cbcoll.Add(cb1);
            cbcoll.Add(cb2);
            cbcoll.Add(cb3);

            //*************************************//
            listview1.ItemsSource = mgr.getMouseInputDeviceList();
            //*************************************//
            this.button_cancel.Content = LanguageBuffer.Instance.getTranslation(this.GetType().Name, this.button_cancel.Name);
            this.button_add.Content = LanguageBuffer.Instance.getTranslation(this.GetType().Name, this.button_add.Name);

        }

        /// <summary>
        /// Items are cast to RawMouseInfo, so the list source must hold that type; with nothing
        /// selected no profile is added.
        /// </summary>
        public void addSelection()
        {
            foreach (RawMouseInfo rmi in listview1.SelectedItems)
            {
                parentFormSettings.addAutoProfile(rmi);
            }
        }

        private void listview1_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (GridViewColumn gvc in ((GridView)listview1.View).Columns)
            {
                ((GridView)listview1.View).Columns[2].Width = ((GridView)listview1.View).Columns[2].ActualWidth;
                // Every column passes through this line, so each switches to content sizing once
                // the list has loaded, replacing the widths set in the constructor.
                gvc.Width = double.NaN;
            }
        }

        private void button_add_Click(object sender, RoutedEventArgs e)
        {
            addSelection();
            this.Close();
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void button_update_Click(object sender, RoutedEventArgs e)
        {
            this.listview1.ItemsSource = mgr.getMouseInputDeviceList();
        }

        private void listview1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so add cannot be clicked without a
            // chosen device.
            if (this.listview1.SelectedIndex == -1)
            {
                this.button_add.IsEnabled = false;
            }
            else
            {
                this.button_add.IsEnabled = true;
            }
        }
    }
}
