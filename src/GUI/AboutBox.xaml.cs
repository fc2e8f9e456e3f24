/*
 * Shows an About window with the folder the running assembly was loaded from and a license text
 * read from an embedded resource; one button closes it and a label click passes a web address to
 * Process.Start.
 */
namespace MSMTray.GUI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using System.Windows.Resources;

    using System.Reflection;
    using System.IO;

    /// <summary>
    /// Interaktionslogik für AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            InitializeComponent();

            // CodeBase is a URI, so it goes through UriBuilder and UnescapeDataString to turn
            // escapes such as %20 back into a plain path before the directory part is taken.
            string codeBase = Assembly.GetExecutingAssembly().CodeBase;
            UriBuilder uri = new UriBuilder(codeBase);
            string path = Uri.UnescapeDataString(uri.Path);
            this.label_path.Content = System.IO.Path.GetDirectoryName(path);


            Assembly a = Assembly.GetExecutingAssembly();
            // The name must match the embedded file's namespace-qualified resource name; if no
            // such resource exists, GetManifestResourceStream returns null and the StreamReader
            // constructor throws, so the window does not open.
            using (Stream s = a.GetManifestResourceStream("MSMTray.license.txt"))
            using (StreamReader sr = new StreamReader(s))
            {
                this.TextBox_license.Text = sr.ReadToEnd();
            }
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void label2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.msm-maker.example");
        }
    }
}
