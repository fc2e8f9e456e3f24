/*
 * Builds a fixed-size window with a single control: a read-only, monospaced text box. The
 * constructor fills it once with three device lists from the Usb helper. The same helper formats
 * each list as a headline, an underline and one line per device, joining each device's first three
 * strings.
 */
namespace MSMTray.GUI
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    using MyLib.wmi;

    /// <summary>
    /// Shows the devices that WMI lists: mice, HID devices and all USB devices, each with
    /// manufacturer, name and device ID.
    /// </summary>
    class SystemInfoBrowserForm : Form
    {
        public SystemInfoBrowserForm()
        {
            this.Size = new Size(600, 400);
            this.Text = "System info";

            RichTextBox richTextBox = new RichTextBox();
            richTextBox.Text = listDevices("Mice", Usb.getDevices_mouse()) + listDevices("HID devices", Usb.getDevices_hid()) + listDevices("USB devices", Usb.getDevices_all());
            richTextBox.Dock = DockStyle.Fill;
            richTextBox.DetectUrls = false;
            richTextBox.ReadOnly = true;
            richTextBox.Font = new Font(new FontFamily(System.Drawing.Text.GenericFontFamilies.Monospace), 10, FontStyle.Regular);

            this.Controls.Add(richTextBox);
        }

        private static string listDevices(string headline, ArrayList devices)
        {
            // The underline is as long as the headline. So "Mice" gives "Mice", then "----", then
            // an empty line before the devices.
            string str = headline + "\r\n" + new String('-', headline.Length) + "\r\n\r\n";
            foreach (String[] device in devices)
            {
                str += device[0] + "  -  " + device[1] + "  -  " + device[2] + "\r\n";
            }
            return str + "\r\n\r\n";
        }
    }
}
