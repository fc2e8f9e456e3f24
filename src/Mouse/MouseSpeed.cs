/*
 * Reads and sets the system-wide mouse speed through SystemParametersInfo and raises the static
 * SpeedChange event after each set.
 */
namespace MSMTray.Mouse
{
    using System;
    using System.Runtime.InteropServices;

    internal static class MouseSpeed
    {
        [DllImport("User32.dll")]
        static extern bool SystemParametersInfo(uint uiAction, uint uiParam, uint pvParam, uint fWinIni);

        public const uint SPI_SETMOUSESPEED = 0x0071;
        public const uint SPI_GETMOUSESPEED = 0x0070;

        public static event SpeeChangeEventHandler SpeedChange;

        public static void set_global_speed(int value)
        {
            // The speed is passed as pvParam itself, not through a pointer; fWinIni 0 means the
            // change is not written to the user profile.
            SystemParametersInfo(MouseSpeed.SPI_SETMOUSESPEED, 0, (uint)value, 0);

            if (SpeedChange != null)
            {
                SpeedChange(new MouseSpeedInfoEventArgs(value));
            }
        }

        public static unsafe int get_global_speed()
        {
            uint value = 0;
            // For the get call pvParam must be an address, so the local's address is cast to uint,
            // which needs unsafe code; if the call fails, value stays 0 and 0 is returned.
            SystemParametersInfo(MouseSpeed.SPI_GETMOUSESPEED, 0, (uint)&value, 0);

            return (int)value;
        }
    }
}
