/*
 * Declares keyboard event delegates and an event-args class carrying no data.
 */
namespace MyLib.Keyboard
{
    internal delegate void ALT_STRG_NUM_pressedHeander(int NUM);
    public delegate void RawKeyEventHandler(object sender, RawKeyEventArgs args);

    public class RawKeyEventArgs : System.EventArgs
    {
    }
}
