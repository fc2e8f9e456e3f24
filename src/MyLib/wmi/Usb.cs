/*
 * Runs WMI queries through System.Management to check for devices and list them. The search
 * methods report whether a Plug-and-Play or pointing device with an exact DeviceID exists. The
 * list methods return ArrayLists of either string arrays of manufacturer, name and device ID, or
 * bare device IDs. getDevices_all follows each USB controller association to its dependent
 * Plug-and-Play entity.
 */
using System;
using System.Collections;
using System.Management;

namespace MyLib.wmi
{
    class Usb
    {
        public static bool searchDevice(String deviceID)
        {
            // An empty ID returns false without running a query.
            if (deviceID == "") return false;
            else
            {
                // WQL string literals treat a backslash as an escape character, so backslashes are
                // doubled and single quotes escaped. For example, A\B'C becomes A\\B\'C.
                deviceID = deviceID.Replace("\\", "\\\\").Replace("'", "\\'");
              
               
                // Collect general informatione about usb device
                ManagementObjectSearcher moSearch = new ManagementObjectSearcher("Select * From Win32_PnPEntity Where DeviceID = '" + deviceID + "'");

                // Get runs the query, and any match counts as found.
                if (moSearch.Get().Count > 0)
                {
                    return true;
                }
                else return false;
            }

        }
        public static bool searchDevice_mouse(String deviceID)
        {
            if (deviceID == "") return false;
            else
            {
                deviceID = deviceID.Replace("\\", "\\\\").Replace("'", "\\'");

                // Collect general informatione about mouse device
                ManagementObjectSearcher moSearch = new ManagementObjectSearcher("Select * from Win32_PointingDevice Where DeviceID = '" + deviceID + "'");

                if (moSearch.Get().Count > 0)
                {
                    return true;
                }
                else return false;
            }

        }

        public static ArrayList getDevices_mouse()
        {
            ArrayList vendor_name_deviceID_list = new ArrayList();

            // Collect general informatione about mice
            ManagementObjectSearcher moSearch = new ManagementObjectSearcher("Select * from Win32_PointingDevice");
            foreach (ManagementObject mouse in moSearch.Get())
            {
                // GetPropertyValue returns an object, so a missing property value becomes a null
                // element in the array.
                vendor_name_deviceID_list.Add(
                    new String[] { (String)mouse.GetPropertyValue("Manufacturer"), (String)mouse.GetPropertyValue("Name"), (String)mouse.GetPropertyValue("DeviceID") }
                    );
            }
            return vendor_name_deviceID_list;
        }
        public static ArrayList getDevices_mouse_only_deviceID()
        {

            ArrayList deviceID_list = new ArrayList();

            // Collect general informatione about mice
            ManagementObjectSearcher moSearch = new ManagementObjectSearcher("Select * from Win32_PointingDevice");
            foreach (ManagementObject mouse in moSearch.Get())
            {
                deviceID_list.Add((String)mouse.GetPropertyValue("DeviceID"));
            }

            return deviceID_list;
        }
        public static ArrayList getDevices_hid()
        {
            ArrayList vendor_name_deviceID_list = new ArrayList();

            // Collect data about usb devices providing the hid service
            ManagementObjectSearcher moSearch = new ManagementObjectSearcher("Select * From Win32_PnPEntity Where Service = 'hidusb'");
            foreach (ManagementObject hid in moSearch.Get())
            {
                vendor_name_deviceID_list.Add(
                    new String[] { (String)hid.GetPropertyValue("Manufacturer"), (String)hid.GetPropertyValue("Name"), (String)hid.GetPropertyValue("DeviceID") }
                    );
            }

            return vendor_name_deviceID_list;
        }
        public static ArrayList getDevices_all()
        {
            ArrayList vendor_name_deviceID_list = new ArrayList();

            // Collect general informatione about usb devices
            ManagementObjectSearcher moSearch = new ManagementObjectSearcher("Select * from Win32_USBControllerDevice");
            foreach (ManagementObject usb in moSearch.Get())
            {
                // Dependent holds an object path ending in DeviceID="…", with backslashes already
                // doubled. After the quotes are removed, the part after the first '=' is kept, and
                // only its single quotes still need escaping. For example, …DeviceID="A\\B" yields
                // A\\B.
                String dependant = usb["Dependent"].ToString().Replace("\"", "");
                String[] split = dependant.Split('=');
                dependant = split[1].Replace("'", "\\'");

                // Collect general informatione about usb device
                ManagementObjectSearcher query = new ManagementObjectSearcher("Select * From Win32_PnPEntity Where DeviceID = '" + dependant + "'");
                // Results are appended in association order, one array per matching entity.
                foreach (ManagementObject usb_dev in query.Get())
                {
                    vendor_name_deviceID_list.Add(
                        new String[] { (String)usb_dev.GetPropertyValue("Manufacturer"), (String)usb_dev.GetPropertyValue("Name"), (String)usb_dev.GetPropertyValue("DeviceID") }
                        );
                }

            }

            return vendor_name_deviceID_list;
        }

    }
}
