/*
 * Edits one automatic profile. The constructor binds the name box, speed slider, speed label and
 * hardware-ID label to the given AutoProfile. The remove button hands that profile back to the
 * owning automode page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MSMTray.Settings;

namespace MSMTray.GUI.SettingDialog.AutomodeModule
{
    /// <summary>
    /// Interaction logic for WPF_Settings_AutoProfil.xaml
    /// </summary>
    public partial class WPF_Settings_AutoProfil : UserControl
    {
        /// <summary>
        /// The profile every binding in this control reads from and writes to.
        /// </summary>
        private AutoProfile ap;
        
        /// <summary>
        /// The owning automode page, which receives the remove request.
        /// </summary>
        private WPF_Settings_AutomodeMain refFormSetting;
        
        public WPF_Settings_AutoProfil(AutoProfile ap, WPF_Settings_AutomodeMain refFormSetting)
        {
            this.ap = ap;
            this.refFormSetting = refFormSetting;
            
            InitializeComponent();

            this.textBox_name.DataContext = ap;
            // TextBox.Text and Slider.Value bind two-way by default, so typing or dragging writes
            // straight into the profile object.
            this.textBox_name.SetBinding(TextBox.TextProperty, "Name");
            this.slider_speed.DataContext = ap;
            this.slider_speed.SetBinding(Slider.ValueProperty, "Speed");
            this.label_speed.DataContext = ap;
            // The label shows the same Speed value the slider edits.
            this.label_speed.SetBinding(ContentControl.ContentProperty, "Speed");
            this.label_hwid.DataContext = ap;
            this.label_hwid.SetBinding(ContentControl.ContentProperty, "HardwareID");
        }
        
        private void button1_Click(Object sender, RoutedEventArgs e)
        {
            // The owning page removes the profile; this control keeps no list of its own.
            this.refFormSetting.removeAutoProfile(ap);
        }

    }
}
