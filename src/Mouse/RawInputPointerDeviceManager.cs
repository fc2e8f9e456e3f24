using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using MSMTray.Mouse.Struct;

namespace MSMTray.Mouse
{
    /// <summary>
    /// Receives the raw mouse input of one window and reports each change of the mouse that moves,
    /// at most once per interval.
    /// </summary>
    public class RawInputPointerDeviceManager : IMessageFilter
    {
        #region User32

        [DllImport("User32.dll", SetLastError = true)]
        static extern bool RegisterRawInputDevices(RAWMOUSEINPUTDEVICE[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        [DllImport("User32.dll", SetLastError = true)]
        static extern int GetRawInputDeviceList([In, Out] RAWINPUTDEVICELIST[] pRawInputDeviceList, ref uint puiNumDevices, uint cbSize);

        [DllImport("User32.dll", EntryPoint = "GetRawInputDeviceInfoA", SetLastError = true)]
        static extern int GetRawInputDeviceInfo(IntPtr hDevice, uint uiCommand, IntPtr pData, ref uint pcbSize);

        [DllImport("User32.dll", SetLastError = true)]
        static extern int GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);

        #endregion

        #region fields

        public event RawInputPointerEventHandler RawInputEvent;

        private int interval;

        private string lastMouse = null;

        private DateTime lastEventTime = DateTime.MinValue;

        #endregion

        #region Construct->

        /// <param name="hwnd">the window that receives WM_INPUT, also in the background</param>
        /// <param name="interval">the least time between two events, in milliseconds</param>
        public RawInputPointerDeviceManager(IntPtr hwnd, int interval)
        {
            this.interval = interval;

            RAWMOUSEINPUTDEVICE[] devices = new RAWMOUSEINPUTDEVICE[] { new RAWMOUSEINPUTDEVICE(hwnd) };
            if (!RegisterRawInputDevices(devices, (uint)devices.Length, (uint)Marshal.SizeOf(typeof(RAWMOUSEINPUTDEVICE))))
            {
                FileLogger.Log((byte)LogEntryLevel.Critical_Error, (byte)LogEntryType.RAW_Input, "RegisterRawInputDevices failed with error " + Marshal.GetLastWin32Error());
            }
        }

        #endregion

        #region IMessageFilter->

        /// <summary>
        /// Reports a WM_INPUT from a mouse other than the last reported one, once the interval has
        /// passed. The message always goes on to its window.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == DefinesForMouse.WM_INPUT)
            {
                RAWINPUT rawInput;
                if (readRawInput(m.LParam, out rawInput) && rawInput.Header.dwType == (int)RawInputType.Mouse)
                {
                    string deviceName = getDeviceName(rawInput.Header.hDevice);
                    DateTime now = DateTime.UtcNow;

                    // Input that no device sent, such as injected input, has no name and is passed over.
                    if (deviceName != null && deviceName != this.lastMouse
                        && (now - this.lastEventTime).TotalMilliseconds >= this.interval)
                    {
                        this.lastMouse = deviceName;
                        this.lastEventTime = now;

                        if (this.RawInputEvent != null)
                        {
                            this.RawInputEvent(this, new RawMouseInputEventArgs(rawInput, deviceName));
                        }
                    }
                }
            }

            return false;
        }

        #endregion

        #region devices->

        /// <summary>
        /// Forgets the last reported mouse, so the next movement is reported even from the same one.
        /// </summary>
        public void resetLastMouse()
        {
            this.lastMouse = null;
            this.lastEventTime = DateTime.MinValue;
        }

        /// <summary>
        /// Every raw input device, one a line: its type and its name.
        /// </summary>
        public string getInputDevices()
        {
            string str = "";
            foreach (RAWINPUTDEVICELIST device in getDeviceList())
            {
                str += (RawInputType)device.dwType + "  -  " + getDeviceName(device.hDevice) + "\r\n";
            }
            return str;
        }

        public List<RawMouseInfo> getMouseInputDeviceList()
        {
            List<RawMouseInfo> mice = new List<RawMouseInfo>();
            foreach (RAWINPUTDEVICELIST device in getDeviceList())
            {
                if (device.dwType == (int)RawInputType.Mouse)
                {
                    mice.Add(new RawMouseInfo(getDeviceName(device.hDevice)));
                }
            }
            return mice;
        }

        private static RAWINPUTDEVICELIST[] getDeviceList()
        {
            uint count = 0;
            uint size = (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICELIST));
            GetRawInputDeviceList(null, ref count, size);

            RAWINPUTDEVICELIST[] devices = new RAWINPUTDEVICELIST[count];
            // -1 when a device came between the two calls; the list is then left empty.
            int read = GetRawInputDeviceList(devices, ref count, size);
            Array.Resize(ref devices, Math.Max(read, 0));
            return devices;
        }

        /// <summary>
        /// The device interface name, e.g. \\?\HID#VID_046D&amp;PID_C077#...; null when the handle
        /// names no device.
        /// </summary>
        private static string getDeviceName(IntPtr hDevice)
        {
            uint size = 0;
            if (GetRawInputDeviceInfo(hDevice, DefinesForMouse.RIDI_DEVICENAME, IntPtr.Zero, ref size) != 0 || size == 0)
            {
                return null;
            }

            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            try
            {
                if (GetRawInputDeviceInfo(hDevice, DefinesForMouse.RIDI_DEVICENAME, buffer, ref size) < 0)
                {
                    return null;
                }
                return Marshal.PtrToStringAnsi(buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        private static bool readRawInput(IntPtr hRawInput, out RAWINPUT rawInput)
        {
            rawInput = new RAWINPUT();
            uint size = 0;
            uint headerSize = (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER));
            if (GetRawInputData(hRawInput, (uint)RawInputCommand.Input, IntPtr.Zero, ref size, headerSize) != 0 || size == 0)
            {
                return false;
            }

            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            try
            {
                if (GetRawInputData(hRawInput, (uint)RawInputCommand.Input, buffer, ref size, headerSize) < 0)
                {
                    return false;
                }
                rawInput = (RAWINPUT)Marshal.PtrToStructure(buffer, typeof(RAWINPUT));
                return true;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        #endregion
    }
}
