using System.Windows.Forms;

namespace MSMTray.GUI.SettingDialog
{
    public partial class Form_settings : Form
    {
        private GUI.SettingDialog.WPF_Form_Settings userControl11;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Form_settings(bool debugmode, Settings.UserSettings tmpUserSettings,Mouse.RawInputPointerDeviceManager mgr, int width, int height)
        {
            InitializeComponent(debugmode, tmpUserSettings, mgr, width, height);
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent(bool debugmode, Settings.UserSettings tmpUserSettings,Mouse.RawInputPointerDeviceManager mgr, int width, int height)
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.userControl11 = new GUI.SettingDialog.WPF_Form_Settings(debugmode,this,tmpUserSettings,mgr);
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(width, height);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.userControl11;
            // 
            // Form_settings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(width, height);
            this.Controls.Add(this.elementHost1);
            this.Name = "Settings";
            this.Text = "Settings";
            this.Icon = MSMTray.Properties.Resources.MausIcon;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
