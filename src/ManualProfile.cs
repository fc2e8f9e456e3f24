/*
 * Holds one named mouse speed for the tray menu's manual profiles. Both values come from the
 * constructor, can be changed later through the properties, and the class is marked serializable.
 */
namespace MSMTray
{
    using System;

    [Serializable]
    public class ManualProfile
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

        public ManualProfile(string name, int speed)
        {
            this.name = name;
            this.speed = speed;
        }
    }
}
