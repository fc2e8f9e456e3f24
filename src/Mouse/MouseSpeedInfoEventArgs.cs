/*
 * Carries the speed just set as the argument of MouseSpeed's SpeedChange event.
 */
namespace MSMTray.Mouse
{
    using System;

    public class MouseSpeedInfoEventArgs : EventArgs
    {
        public readonly int speed;

        public MouseSpeedInfoEventArgs(int speed)
        {
            this.speed = speed;
        }
    }
}
