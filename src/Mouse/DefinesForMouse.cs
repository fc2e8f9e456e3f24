namespace MSMTray.Mouse
{
    /// <summary>
    /// Win32 values for raw mouse input, as winuser.h and hidusage.h give them.
    /// </summary>
    public static class DefinesForMouse
    {
        public const ushort HID_USAGE_PAGE_GENERIC = 0x01;
        public const ushort HID_USAGE_GENERIC_MOUSE = 0x02;
        public const uint RIDEV_INPUTSINK = 0x00000100;

        public const int WM_INPUT = 0x00FF;
        public const uint RIDI_DEVICENAME = 0x20000007;
    }
}
