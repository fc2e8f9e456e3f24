/*
 * Event data for one raw mouse input: the RAWINPUT record, a device ID string, and a RawMouseInfo
 * that the constructor builds from that same ID.
 */
namespace MSMTray.Mouse
{
    using System;

    public class RawMouseInputEventArgs : EventArgs
    {
        public Struct.RAWINPUT rawInput;
        public RawMouseInfo info;
        public string ID = "";

        public RawMouseInputEventArgs(Struct.RAWINPUT rawInput, string ID)
        {
            this.rawInput = rawInput;
            this.ID = ID;
            info = new RawMouseInfo(ID);
        }
    }

}
