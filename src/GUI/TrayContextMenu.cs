namespace MSMTray.GUI
{
    using System;
    using System.Windows.Forms;

    using MSMTray.Language;
    using MSMTray.Settings;

    /// <summary>
    /// The tray's menu: one item per manual profile, in list order, then auto mode, settings, the
    /// device debug info (debug mode only), about and quit. MSMTrayApp tells the items apart by Name.
    /// </summary>
    class TrayContextMenu : ContextMenuStrip
    {
        public TrayContextMenu(bool debugmode, UserSettings settings, EventHandler onMenuItemClick, EventHandler onProfileClick)
        {
            foreach (ManualProfile p in settings.ManualProfiles)
            {
                toolStripMenuItemProfile item = new toolStripMenuItemProfile(p);
                item.Click += onProfileClick;
                this.Items.Add(item);
            }

            this.addItem("toolStripMenuItem_auto", onMenuItemClick).Checked = settings.Automode;
            this.addItem("toolStripMenuItem_settings", onMenuItemClick);
            if (debugmode)
            {
                this.addItem("toolStripMenuItem_debug", onMenuItemClick);
            }
            this.addItem("toolStripMenuItem_about", onMenuItemClick);
            this.addItem("toolStripMenuItem_quit", onMenuItemClick);

            LanguageBuffer.LanguageChange += new LanguageChangeEventHandler(setLanguage);
            this.setLanguage();
        }

        private ToolStripMenuItem addItem(string name, EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Name = name;
            item.Click += onClick;
            this.Items.Add(item);
            return item;
        }

        /// <summary>
        /// The named items take their texts from the region of this class, keyed by item name;
        /// profile items keep theirs.
        /// </summary>
        private void setLanguage()
        {
            foreach (ToolStripItem item in this.Items)
            {
                if (!String.IsNullOrEmpty(item.Name))
                {
                    item.Text = LanguageBuffer.Instance.getTranslation(this.GetType().Name, item.Name);
                }
            }
        }
    }
}
