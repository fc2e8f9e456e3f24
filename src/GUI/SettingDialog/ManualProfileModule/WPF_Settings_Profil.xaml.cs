/*
 * Row control for one manual profile: its name box, speed slider and speed label are data-bound to
 * the profile's Name and Speed, and its remove, up and down buttons pass the profile to the owning
 * page's removeProfile, profileUp and profileDown methods.
 */
using System.Windows.Controls;

namespace MSMTray.GUI.SettingDialog.ManualProfileModule
{
    /// <summary>
    /// Interaktionslogik für wPF_Settings_Profil.xaml
    /// </summary>
    public partial class WPF_Settings_Profil : UserControl
    {
        private ManualProfile p;
        public ManualProfile P
        {
            get { return p; }
            set { p = value; }
        }

        WPF_Settings_ManualProfileMain refForm;

        public WPF_Settings_Profil(ManualProfile p,WPF_Settings_ManualProfileMain refForm)
        {
            this.p = p;
            this.refForm = refForm;

            // The bindings come after InitializeComponent because the named controls exist only
            // once the XAML has been loaded.
            InitializeComponent();

            this.textBox_name.DataContext = p;
            this.textBox_name.SetBinding(TextBox.TextProperty, "Name");

            this.slider_speed.DataContext = p;
            // Slider and label bind the same Speed path; a Slider's Value binds two-way by
            // default, so moving it writes back to the profile.
            this.slider_speed.SetBinding(Slider.ValueProperty, "Speed");

            this.label_speed.DataContext = p;
            this.label_speed.SetBinding(Label.ContentProperty, "Speed");


        }

        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            refForm.removeProfile(p);
        }

        private void button_up_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            refForm.profileUp(p);
        }

        private void button_down_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            refForm.profileDown(p);
        }
    }
}
