/*
 * Tray menu item that keeps a manual profile and labels itself with the profile's name and speed,
 * for example "Fast :: 10" for a profile named Fast at speed 10.
 */
namespace MSMTray.GUI
{
    using System.Windows.Forms;

    class toolStripMenuItemProfile : ToolStripMenuItem
    {
        private ManualProfile p;

        public ManualProfile Profile
        {
            get { return p; }
            set { p = value; }
        }

        public toolStripMenuItemProfile(ManualProfile p)
        {
            this.p = p;
            this.Text = p.Name + " :: " + p.Speed;
        }
    }
}
