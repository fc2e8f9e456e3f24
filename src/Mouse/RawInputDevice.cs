/*
 * Declares the delegates, raw input command values and marshalling structs used to read mouse data
 * from the Win32 raw input API. The struct layouts follow the native ones field by field, so a
 * native block can be copied straight into them.
 */
using System;
using System.Runtime.InteropServices;


namespace MSMTray.Mouse
{
    public delegate void RawInputPointerEventHandler(object sender, RawMouseInputEventArgs e);

    public delegate void SpeeChangeEventHandler(MouseSpeedInfoEventArgs EventInfo);

    public enum RawInputType : int
    {
        Mouse,
        Keyboard,
        HID
    }

    public enum RawInputCommand : int
    {
        /// <summary>
        /// With GetRawInputData, the input value requests the whole packet and the header value
        /// only the header.
        /// </summary>
        Input = 0x10000003,
        Header = 0x10000005
    }
}

namespace MSMTray.Mouse.Struct
{
    [StructLayout(LayoutKind.Explicit)]
    public struct RAWINPUT
    {
        [FieldOffset(0)]
        public RAWINPUTHEADER Header;
        /// <summary>
        /// Offset 16 equals the header size when IntPtr is 4 bytes: 4 for dwType, 4 for dwSize, 4
        /// for hDevice and 4 for wParam.
        /// </summary>
        [FieldOffset(16)]
        public RAWMOUSE Mouse;
    }
    public struct RAWINPUTDEVICELIST
    {
        public IntPtr hDevice;

        [MarshalAs(UnmanagedType.U4)]
        public int dwType;

    }
    public struct RAWINPUTHEADER
    {
        [MarshalAs(UnmanagedType.U4)]
        public int dwType;

        [MarshalAs(UnmanagedType.U4)]
        public int dwSize;

        public IntPtr hDevice;

        [MarshalAs(UnmanagedType.U4)]
        public int wParam;
    }
    // Class/structure to handle RAWINPUT 
    [StructLayout(LayoutKind.Explicit)]
    public struct RAWMOUSE
    {
        /// <summary>
        /// Struct member must be offset by 4, purpose is unknown
        /// </summary>
        [FieldOffset(0)]
        public uint usFlags;

        [FieldOffset(4)]
        public ushort usButtonFlags;
        [FieldOffset(6)]
        public ushort usButtonData;

        [FieldOffset(8)]
        public uint ulRawButtons;
        /// <summary>
        /// Horizontal movement
        /// </summary>
        [FieldOffset(12)]
        public int lLastX;
        /// <summary>
        /// Vertical movement
        /// </summary>
        [FieldOffset(16)]
        public int lLastY;
        /// <summary>
        /// This last field ends the struct at 24 bytes.
        /// </summary>
        [FieldOffset(20)]
        public uint ulExtraInformation;
    }

}
