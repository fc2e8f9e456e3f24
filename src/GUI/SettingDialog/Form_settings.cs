using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using MSMTray.GUI.SettingDialog;
using MSMTray.Settings;
using MSMTray.Mouse;


namespace MSMTray.GUI.SettingDialog
{
    /// <summary>
    /// Just an letserver object for hosting the WPF content tho show in a Winforms factory, f.e. in the tray
    /// </summary>
    public partial class Form_settings : Form
    {
        private UserSettings SettingsFileModel;
        private WPF_Form_Settings view =null;
        private ElementHost host = null;

        public Form_settings(UserSettings SettingsFileModel,bool debug, RawInputPointerDeviceManager mgr)
        {
            this.SettingsFileModel = SettingsFileModel;

            // The view gets this form so that Save and Cancel can close it. The settings object is
            // passed through unchanged.
            view = new WPF_Form_Settings(debug,this,this.SettingsFileModel, mgr);

            host = new ElementHost();
            // Fill docking makes the hosted WPF content follow the form's size.
            host.Dock = DockStyle.Fill;
            host.Child = view;
            this.Controls.Add(host);

        }





    }
}
