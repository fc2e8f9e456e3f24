using MSMTray.Language;

namespace MSMTray.GUI.SettingDialog.ManualProfileModule
{
    /// <summary>
    /// Interaction logic for WPF_Settings_Add_Profil.xaml
    /// </summary>
    public partial class WPF_Settings_Add_Profil
    {
        WPF_Settings_ManualProfileMain refForm;

        /// <summary>
        /// refForm receives the add request; this control keeps no profile data of its own.
        /// </summary>
        public WPF_Settings_Add_Profil(WPF_Settings_ManualProfileMain refForm)
        {
            this.refForm = refForm;
            this.InitializeComponent();
            this.button1.Content = "efgwegwegwe";
            setLanguage("de");
        }

        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            refForm.addNewProfile();
        }


        /// <summary>
        /// Looks up the button text by this control's type name and the button's Name.
        /// </summary>
        private void setLanguage(string languageCode)
        {
            LanguageBuffer lb = new LanguageBuffer(languageCode);

            this.button1.Content = lb.getTranslation(this.GetType().Name, this.button1.Name);
        }
    }
}
