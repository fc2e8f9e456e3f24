/*
 * Mirrors the Win32 RAWINPUTDEVICE layout with fixed offsets for passing to raw-input
 * registration. The constructor asks for generic-desktop mouse input with RIDEV_INPUTSINK, which
 * delivers input to the given window even when it is not in the foreground.
 */
using System;
using System.Runtime.InteropServices;

namespace MSMTray.Mouse.Struct
{
    [StructLayout(LayoutKind.Explicit)]
    public struct RAWMOUSEINPUTDEVICE
    {
        #region Fields

        [FieldOffset(0)]
        public UInt16 usUsagePage;
        [FieldOffset(2)]
        public UInt16 usUsage;
        [FieldOffset(4)]
        public UInt32 dwFlags;
        /// <summary>
        /// The handle starts at offset 8 on both 32-bit and 64-bit systems. Only the struct's total
        /// size changes with the pointer width.
        /// </summary>
        [FieldOffset(8)]
        public IntPtr hwndTarget;

        #endregion

        #region Ctors

        /// <param name="windowHandle">Das Windows-Handle des Fenster welches benachrichtgt wird</param>
        public RAWMOUSEINPUTDEVICE(IntPtr windowHandle)
        {
            usUsagePage = DefinesForMouse.HID_USAGE_PAGE_GENERIC;
            usUsage = DefinesForMouse.HID_USAGE_GENERIC_MOUSE;
            dwFlags = DefinesForMouse.RIDEV_INPUTSINK;
            hwndTarget = windowHandle;
        }

        #endregion
    }


}
