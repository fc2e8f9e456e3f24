/*
 * Holds a serializable profile that pairs a name and a speed with a hardware ID; setSpeed hands
 * the speed to MouseSpeed, which applies it system-wide and raises its SpeedChange event.
 */
namespace MSMTray
{
    using System;

    using MSMTray.Mouse;

    [Serializable]
    public class AutoProfile
    {
        private string name;

        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private int speed;

        public int Speed
        {
            get { return this.speed; }
            set { this.speed = value; }
        }

        private string hardwareId;

        public string HardwareID
        {
            get { return this.hardwareId; }
            set { this.hardwareId = value; }
        }

        /// <summary>
        /// The constructor takes the speed as a byte, so only 0 to 255 can come in here, while the
        /// Speed property accepts any int.
        /// </summary>
        public AutoProfile(string name,byte speed,string hardwareId)
        {
            this.hardwareId = hardwareId;
            this.name = name;
            this.speed = speed;
        }

        public void setSpeed()
        {
            MouseSpeed.set_global_speed(this.speed);
        }
    }
}
