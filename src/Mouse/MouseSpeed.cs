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

        private static SpeeChangeEventHandler s;

        public static event SpeeChangeEventHandler SpeedChange
        {
            add
            {
                var tmp = s;
                while (true)
                {
                    var comparand = tmp;
                    var combined = (SpeeChangeEventHandler)Delegate.Combine(comparand, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref s, combined, comparand);
                    if (tmp == comparand)
                        break;
                }
            }
            remove
            {
                var tmp = s;
                while (true)
                {
                    var comparand = tmp;
                    var removed = (SpeeChangeEventHandler)Delegate.Remove(comparand, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref s, removed, comparand);
                    if (tmp == comparand)
                        break;
                }
            }
        }

        public static void set_global_speed(int value)
        {
            bool r = SystemParametersInfo(MouseSpeed.SPI_SETMOUSESPEED, 0, (uint)value, 0);

            if (s != null)
            {
                s(new MouseSpeedInfoEventArgs(value));
            }
        }

        public static unsafe int get_global_speed()
        {
            uint value = 0;
            bool r = SystemParametersInfo(MouseSpeed.SPI_GETMOUSESPEED, 0, (uint)&value, 0);

            return (int)value;
        }
    }
}
