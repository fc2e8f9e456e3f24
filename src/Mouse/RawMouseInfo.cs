/*
 * Wraps a raw-input device path for a pointing device. The constructor stores the path and keeps
 * its second '#'-separated segment as the hardware ID. It then asks WMI's Win32_PointingDevice
 * class for a device whose DeviceID contains that segment and copies that device's manufacturer,
 * name and DeviceID into read-only properties; if nothing matches or the query throws, those three
 * stay null.
 */
using System;
using System.Management;

namespace MSMTray.Mouse
{
    public class RawMouseInfo
    {
        //\\?\HID#VID_046D&PID_403D&MI_00#8&de7df40&0&0000#{378de44c-56ef-11d1-bc8c-00a0c91405dd}

        //Holt die nähere ID der Maus (ist sie z.B. per USB mit einem Computer verbunden kann nach dieser ID unterschieden werden)
        private string hardwareID;

        private string deviceID;

        //Manufacturer
        private string vendorName;

        //Name
        private string productName;

        private string rawInputID;


        public string HardwareID
        {
            get { return this.hardwareID; }
        }

        public string DeviceID
        {
            get { return this.deviceID; }
        }

        public string VendorName
        {
            get { return this.vendorName; }
        }

        public string ProductName
        {
            get { return this.productName; }
        }

        public string RawInputID
        {
            get { return this.rawInputID; }
        }



        public RawMouseInfo(string rawInputID)
        {
            this.rawInputID = rawInputID;
            this.update();
        }

        private void update()
        {
            // Takes the second '#'-separated segment, e.g. "a#b#c" gives "b"; a path without '#'
            // throws IndexOutOfRangeException out of the constructor, since this line is outside
            // the try.
            this.hardwareID = this.rawInputID.Split('#')[1];

            try
            {
                // Backslashes and single quotes are escaped so the ID can sit inside the quoted
                // WQL LIKE pattern.
                string escapedID = this.hardwareID.Replace("\\", "\\\\").Replace("'", "\\'");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_PointingDevice Where DeviceID LIKE '%" + escapedID + "%'");
                // When several devices match, each pass overwrites the fields, so the last one
                // returned wins.
                foreach (ManagementObject service in searcher.Get())
                {
                    //Hersteller
                    this.vendorName = (string)service.GetPropertyValue("Manufacturer");
                    //Name der Maus
                    this.productName = (string)service.GetPropertyValue("Name");
                    //Hardware ID
                    this.deviceID = (string)service.GetPropertyValue("DeviceID");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
