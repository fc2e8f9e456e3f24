/*
 * Shows error text in a modal window that its close button dismisses.
 */
using System.Windows;
using System.Windows.Controls;

namespace MSMTray.GUI.ErrorDialog
{
    public partial class ErrorMsgBox : Window
    {
        public ErrorMsgBox()
        {
            InitializeComponent();
        }
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        
        public static void showErrorMessage(string text)
        {
            ErrorMsgBox m = new ErrorMsgBox();
            m.TextBox_ErrorMessage.Text = text;
            // ShowDialog returns only after the window closes, so the caller waits here.
            m.ShowDialog();
        }

    }
}
