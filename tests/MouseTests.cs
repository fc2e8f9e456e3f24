/*
 * Tests the static mouse speed setter and the raw input manager. The manager tests name the mice
 * in an environment variable, feed WM_INPUT messages whose lParam picks a mouse, and record each
 * RawInputEvent raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using MSMTray.Mouse;
using Xunit;

namespace MSMTray.Tests
{
    public class MouseSpeedTests
    {
        [Fact]
        public void setGlobalSpeedIsReadBackAndRaisesSpeedChange()
        {
            List<int> raised = new List<int>();
            SpeeChangeEventHandler handler = e => raised.Add(e.speed);
            MouseSpeed.SpeedChange += handler;

            // The handler is removed before the asserts, so only this call's event is counted: the
            // list must hold exactly one 7.
            MouseSpeed.set_global_speed(7);
            MouseSpeed.SpeedChange -= handler;

            Assert.Equal(7, MouseSpeed.get_global_speed());
            Assert.Equal(new[] { 7 }, raised);
        }
    }

    /// <summary>
    /// Drives the manager through the User32 stand-in, whose mice come from USER32_STUB_MICE.
    /// </summary>
    public class RawInputPointerDeviceManagerTests : IDisposable
    {
        private const string Office = @"\\?\HID#VID_046D&PID_C077#7&1a2b3c&0&0000#{378de44c-56ef-11d1-bc8c-00a0c91405dd}";
        private const string Travel = @"\\?\HID#VID_1532&PID_0084&MI_00#8&de7df40&0&0000#{378de44c-56ef-11d1-bc8c-00a0c91405dd}";

        private readonly Form form = new Form();
        private readonly RawInputPointerDeviceManager mgr;
        private readonly List<RawMouseInputEventArgs> reported = new List<RawMouseInputEventArgs>();

        public RawInputPointerDeviceManagerTests()
        {
            // Must be set before the manager is built. xUnit makes a new instance for each test,
            // so each test gets a new manager and an empty report list.
            Environment.SetEnvironmentVariable("USER32_STUB_MICE", Office + ";" + Travel);
            // With a 500 ms interval, a different mouse within half a second of the last report is
            // not reported.
            this.mgr = new RawInputPointerDeviceManager(this.form.Handle, 500);
            this.mgr.RawInputEvent += (sender, e) => this.reported.Add(e);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("USER32_STUB_MICE", null);
            this.form.Dispose();
        }

        /// <summary>
        /// Sends what Windows sends when a mouse moves: WM_INPUT whose lParam is the input's handle,
        /// here the moving mouse's handle (its place in the list, from 1).
        /// </summary>
        private bool send(int msg, int mouse)
        {
            Message m = Message.Create(this.form.Handle, msg, IntPtr.Zero, (IntPtr)mouse);
            return this.mgr.PreFilterMessage(ref m);
        }

        [Fact]
        public void aMovingMouseIsReportedWithItsNameAndHardwareId()
        {
            Assert.False(this.send(DefinesForMouse.WM_INPUT, 1));

            RawMouseInputEventArgs e = Assert.Single(this.reported);
            Assert.Equal(Office, e.ID);
            // The expected hardware ID is the part of the device name between its first two '#'
            // signs.
            Assert.Equal("VID_046D&PID_C077", e.info.HardwareID);
            Assert.Equal((int)RawInputType.Mouse, e.rawInput.Header.dwType);
        }

        [Fact]
        public void onlyAChangeOfMouseIsReportedAtMostOncePerIntervalUntilReset()
        {
            // Trace: mouse 1 is reported, since nothing was reported before. Mouse 1 again is the
            // same device, and mouse 2 comes within 500 ms, so there is one report. After 550 ms
            // mouse 2 is reported. resetLastMouse clears both the last mouse and its time, so
            // mouse 2 is reported again at once.
            this.send(DefinesForMouse.WM_INPUT, 1);
            this.send(DefinesForMouse.WM_INPUT, 1);
            this.send(DefinesForMouse.WM_INPUT, 2);
            Assert.Single(this.reported);

            Thread.Sleep(550);
            this.send(DefinesForMouse.WM_INPUT, 2);
            Assert.Equal(Travel, this.reported.Last().ID);

            this.mgr.resetLastMouse();
            this.send(DefinesForMouse.WM_INPUT, 2);
            Assert.Equal(new[] { Office, Travel, Travel }, this.reported.Select(e => e.ID));
        }

        [Fact]
        public void otherMessagesAndUnknownDevicesRaiseNothingAndPassOn()
        {
            // A message other than WM_INPUT, and handle 3, which matches no listed mouse, raise no
            // event and are not swallowed.
            Assert.False(this.send(0x0200, 1));
            Assert.False(this.send(DefinesForMouse.WM_INPUT, 3));

            Assert.Empty(this.reported);
        }

        [Fact]
        public void theDeviceListsNameEveryMouse()
        {
            List<RawMouseInfo> mice = this.mgr.getMouseInputDeviceList();
            string text = this.mgr.getInputDevices();

            Assert.Equal(new[] { "VID_046D&PID_C077", "VID_1532&PID_0084&MI_00" }, mice.Select(m => m.HardwareID));
            // Each line reads "Mouse  -  " plus the name, in list order; removing empty entries
            // drops the empty text after the final line break.
            Assert.Equal(new[] { "Mouse  -  " + Office, "Mouse  -  " + Travel }, text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
