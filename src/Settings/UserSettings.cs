/*
 * Holds the tray application's general options and its manual and automatic speed profiles, and
 * stores them as an XML file at the path given to the constructor. setDefault fills every field
 * with defaults. save writes the file, and load_v2 reads it back by XPath using the same
 * XmlStringsSettings names, keeping a default wherever a node is missing or a value fails to parse
 * or validate. load is a separate streaming reader that matches hard-coded element names, and
 * deepCopy builds an independent instance through a serializer round trip.
 */
using System.IO;
using System.Xml;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;
using MSMTray.Mouse;
using MSMTray.Properties;
using MSMTray.Language;
using System.Xml.Schema;

namespace MSMTray.Settings
{
    /// <summary>
    /// The attribute lets the IsSerializable check in deepCopy pass and makes
    /// DataContractSerializer copy the fields, private ones included, rather than the properties.
    /// </summary>
    [Serializable]
    public class UserSettings
    {
        /// <summary>
        /// The getters hand out these lists directly, so callers edit them in place; both stay null
        /// until setDefault runs.
        /// </summary>
        private List<ManualProfile> mpl=null;
        private List<AutoProfile> apl=null;

        public List<ManualProfile> ManualProfiles
        {
            get { return mpl; }
        }
        public List<AutoProfile> AutoProfiles
        {
            get { return apl; }
        }

        //Allgemeine Einstellungen
        private string language;
        private Color autoIconColor;
        private Color manualIconColor;
        public  string Language
        {
            get { return language; }
            set { language = value; }
        }
        public Color AutoIconColor
        {
            get { return autoIconColor; }
            set { autoIconColor = value; }
        }
        public Color ManualIconColor
        {
            get { return manualIconColor; }
            set { manualIconColor = value; }
        }

        //Programm Einstellungen

        private bool automode = false;
        public bool Automode
        {
            get { return automode; }
            set { automode = value; }
        }

        private bool ballooninfo = false;
        public bool Ballooninfo
        {
            get { return ballooninfo; }
            set { ballooninfo = value; }
        }

        private bool updateCheck=false;
        public bool UpdateCheck
        {
            get { return updateCheck; }
            set { updateCheck = value; }
        }

        /// <summary>
        /// File read by load and load_v2 and written by save; only the path constructor sets it, so
        /// an instance made with the parameterless constructor keeps the empty string.
        /// </summary>
        private string path="";

        /// <summary>
        /// Leaves both profile lists null; load would fail at its first Clear call, so setDefault
        /// or load_v2 has to run first.
        /// </summary>
        public UserSettings() { }

        public UserSettings(string path)
        {
            this.path = path;
            setDefault();
        }

        /// <summary>
        /// Replaces both lists with new instances instead of clearing them, so lists fetched
        /// earlier through ManualProfiles or AutoProfiles no longer belong to this object.
        /// </summary>
        public void setDefault()
        {
            //Default profile anlegen
            mpl = new List<ManualProfile>();
            // Two manual profiles with speeds 10 and 18, both inside the 1 to 20 range that
            // load_v2 and load accept.
            mpl.Add(new ManualProfile("Default Profile 1",10));
            mpl.Add(new ManualProfile("Default Profile 2", 18));

            apl = new List<AutoProfile>();

            // Opaque red for automatic mode and opaque yellow for manual mode (arguments are
            // alpha, red, green, blue).
            autoIconColor=Color.FromArgb(255, 255, 0, 0);
            manualIconColor = Color.FromArgb(255, 255, 255, 0);

            language = LanguageBuffer.getDefaultLanguageCode();
            automode = false;
            ballooninfo = true;
            updateCheck = false;
        }

        /// <summary>
        /// Allows one profile per device. If an existing profile's HardwareID equals rmi.HardwareID
        /// under the case-sensitive string ==, it returns false and changes nothing; otherwise it
        /// appends a new profile and returns true.
        /// </summary>
        public bool addAutoProfile(RawMouseInfo rmi)
        {
            foreach(AutoProfile p in apl)
            {
                if (p.HardwareID == rmi.HardwareID)
                {
                    return false;
                }
            }
            
            // The display name joins vendor and product with " - "; when the WMI lookup found
            // nothing both are null, and the name becomes just " - ". New auto profiles start at
            // speed 10.
            apl.Add(new AutoProfile(rmi.VendorName + " - " + rmi.ProductName, 10, rmi.HardwareID));
            return true;
        }

        /// <summary>
        /// Uses List.Remove, so only the first entry it considers equal to ap is dropped, and
        /// nothing changes when there is none.
        /// </summary>
        public void removeAutoProfile(AutoProfile ap)
        {
            apl.Remove(ap);
        }

        /// <summary>
        /// Overwrites the file at path. Element names come from XmlStringsSettings and must match
        /// what load_v2 queries. Only UnauthorizedAccessException is logged; it and every other
        /// failure reach the caller.
        /// </summary>
        public void save()
        {
            //Es wird XML Format gewählt
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;  //Das indent = true gewährleistet die Strukturierung der Datei
            settings.IndentChars = ("    "); //Es sollen alle Einträge um 4 Leerzeichen eingerückt werden

            //Hier wird über XmlWriter geschrieben
            try
            {
                // XmlWriter.Create with a file path creates the file or truncates an existing one
                // before anything is written.
                using (XmlWriter writer = XmlWriter.Create(path, settings))
                {

                    writer.WriteStartDocument(); //Der Einstiegstag (ab hier wird geschrieben)
                    writer.WriteComment("Do not change settings manually!");
                    writer.WriteStartElement(XmlStringsSettings.Settings__RootNode);
                    // The version attribute is written, but load_v2 does not read it.
                    writer.WriteAttributeString("version", "1.0");

                    writer.WriteStartElement(XmlStringsSettings.Settings_GeneralSettings_Main_Node);
                    addSettingNode(writer, XmlStringsSettings.Settings_Language_Node, language);
                    // Colors are stored as the signed 32-bit ARGB integer: the default opaque red
                    // is 0xFFFF0000, written as "-65536", which int.TryParse and Color.FromArgb in
                    // load_v2 turn back into the same color.
                    addSettingNode(writer, XmlStringsSettings.Settings_AutoIconColor_Node, Convert.ToString(autoIconColor.ToArgb()));
                    addSettingNode(writer, XmlStringsSettings.Settings_NormalColor_Node, Convert.ToString(manualIconColor.ToArgb()));
                    // Convert.ToString on a bool writes "True" or "False", which bool.TryParse in
                    // load_v2 reads back without regard to letter case.
                    addSettingNode(writer, XmlStringsSettings.Settings_AutomodeActive_Node, Convert.ToString(automode));
                    addSettingNode(writer, XmlStringsSettings.Settings_BallonInfoActive_Node, Convert.ToString(ballooninfo));
                    addSettingNode(writer, XmlStringsSettings.Settings_UdateCheckActive_Node, Convert.ToString(updateCheck));
                    writer.WriteEndElement();

                    
                    writer.WriteStartElement(XmlStringsSettings.Settings_ManualProfile__Main_Node);
                    // Each profile becomes one empty element with its name and speed as
                    // attributes; the auto profile loop below adds the hardware ID as a third
                    // attribute.
                    foreach (ManualProfile mp in mpl)
                    {
                        writer.WriteStartElement(XmlStringsSettings.Settings_ManualProfile_Element);
                        writer.WriteAttributeString(XmlStringsSettings.Settings_ManualProfile_Name_Attribute, mp.Name);
                        writer.WriteAttributeString(XmlStringsSettings.Settings_ManualProfile_Speed_Attribute, Convert.ToString(mp.Speed));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                   
                    writer.WriteStartElement(XmlStringsSettings.Settings_AutoProfile__Main_Node);
                    foreach (AutoProfile ap in apl)
                    {
                        writer.WriteStartElement(XmlStringsSettings.Settings_AutoProfile_Element_Node);
                        writer.WriteAttributeString(XmlStringsSettings.Settings_AutoProfile_Name_Attribute, ap.Name);
                        writer.WriteAttributeString(XmlStringsSettings.Settings_AutoProfile_Speed_Attribute, Convert.ToString(ap.Speed));
                        writer.WriteAttributeString(XmlStringsSettings.Settings_AutoProfile_HardwareID_Attribute, ap.HardwareID);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.WriteEndDocument(); //Das Ende des Dokuments ist erreicht

                    //Hiermit wird der Inhalt auch wirklich in die Datei geschrieben (Das Dokument wird gespeichert)
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // The bare throw rethrows the same exception object after logging, keeping its
                // original stack trace for the caller.
                FileLogger.Log((byte)LogEntryLevel.Critical_Error, (byte)LogEntryType.Setting_File, "SecurityException until saving setting file " + path);
                throw;
            }
        }

        /// <summary>
        /// Writes one empty element named key whose single attribute, named by
        /// Settings_Default_Value_Attribute, carries value; load_v2 reads every general setting
        /// back from that same attribute.
        /// </summary>
        private void addSettingNode(XmlWriter writer, string key, string value)
        {
            writer.WriteStartElement(key);
            writer.WriteAttributeString(XmlStringsSettings.Settings_Default_Value_Attribute, value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Resets to defaults first, then overrides each setting only when its node exists and its
        /// value parses and validates, so a partial or damaged file still gives a complete object.
        /// A missing or non-XML file is not caught: XmlDocument.Load throws to the caller after the
        /// defaults have already been applied.
        /// </summary>
        public void load_v2()
        {
            //Einstellungen zurücksetzen, default Werte laden
            setDefault();

            //Prüfen ob eine XML Datei verwendet werden kann
            XmlDocument xdoc = new XmlDocument();
            // With no resolver, external DTDs and entities that the file references are not
            // fetched.
            xdoc.XmlResolver = null;
            xdoc.Load(this.path);

            XmlNode sc = xdoc.DocumentElement;
            XmlNode n = null;
            XmlNodeList nl = null;
            XmlNode a = null;
            

            //Sprache auslesen
            if ((n = sc.SelectSingleNode("/" + XmlStringsSettings.Settings__RootNode + "/" + XmlStringsSettings.Settings_GeneralSettings_Main_Node + "/" + XmlStringsSettings.Settings_Language_Node)) != null)
            {
                // An absent or empty attribute keeps the value from setDefault.
                a = n.Attributes[XmlStringsSettings.Settings_Default_Value_Attribute];
                if (a != null && !string.IsNullOrEmpty(a.Value))
                {
                    // A code replaces the default only if the language buffer accepts it, so an
                    // unknown code leaves LanguageBuffer.getDefaultLanguageCode in place.
                    if (LanguageBuffer.Instance.checkLanguageCode(a.Value))
                    {
                        this.language = a.Value;
                    }
                }
            }

            //AutoIconColor auslesen
            if ((n = sc.SelectSingleNode("/" + XmlStringsSettings.Settings__RootNode + "/" + XmlStringsSettings.Settings_GeneralSettings_Main_Node + "/" + XmlStringsSettings.Settings_AutoIconColor_Node)) != null)
            {
                a = n.Attributes[XmlStringsSettings.Settings_Default_Value_Attribute];
                if (a != null && !string.IsNullOrEmpty(a.Value))
                {
                    int value;
                    // Text that is not a number, or is outside the int range, fails TryParse and
                    // leaves the default color.
                    if ((int.TryParse(a.Value, out value)))
                    {
                        this.autoIconColor = Color.FromArgb(value);
                    }

                }
            }

            //ManualIconColor auslesen
            if ((n = sc.SelectSingleNode("/" + XmlStringsSettings.Settings__RootNode + "/" + XmlStringsSettings.Settings_GeneralSettings_Main_Node + "/" + XmlStringsSettings.Settings_NormalColor_Node)) != null)
            {
                a = n.Attributes[XmlStringsSettings.Settings_Default_Value_Attribute];
                if (a != null && !string.IsNullOrEmpty(a.Value))
                {
                    int value;
                    if ((int.TryParse(a.Value, out value)))
                    {
                        this.manualIconColor = Color.FromArgb(value);
                    }

                }
            }

            //Automode auslesen
            if ((n = sc.SelectSingleNode("/" + XmlStringsSettings.Settings__RootNode + "/" + XmlStringsSettings.Settings_GeneralSettings_Main_Node + "/" + XmlStringsSettings.Settings_AutomodeActive_Node)) != null)
            {
                a = n.Attributes[XmlStringsSettings.Settings_Default_Value_Attribute];
                if (a != null && !string.IsNullOrEmpty(a.Value))
                {
                    bool value;
                    // Any text other than true or false, in any letter case, fails TryParse and
                    // keeps the default.
                    if ((bool.TryParse(a.Value, out value)))
                    {
                        this.automode = value;
                    }

                }
            }

            //Ballooninformation auslesen
            if ((n = sc.SelectSingleNode("/" + XmlStringsSettings.Settings__RootNode + "/" + XmlStringsSettings.Settings_GeneralSettings_Main_Node + "/" + XmlStringsSettings.Settings_BallonInfoActive_Node)) != null)
            {
                a = n.Attributes[XmlStringsSettings.Settings_Default_Value_Attribute];
                if (a != null && !string.IsNullOrEmpty(a.Value))
                {
                    bool value;
                    if ((bool.TryParse(a.Value, out value)))
                    {
                        this.ballooninfo = value;
                    }

                }
            }

            //Update Check auslesen
            if ((n = sc.SelectSingleNode("/" + XmlStringsSettings.Settings__RootNode + "/" + XmlStringsSettings.Settings_GeneralSettings_Main_Node + "/" + XmlStringsSettings.Settings_UdateCheckActive_Node)) != null)
            {
                a = n.Attributes[XmlStringsSettings.Settings_Default_Value_Attribute];
                if (a != null && !string.IsNullOrEmpty(a.Value))
                {
                    bool value;
                    if ((bool.TryParse(a.Value, out value)))
                    {
                        this.updateCheck = value;
                    }

                }
            }

            //ManualProfile auslesen
            if ((nl = sc.SelectNodes("/" + XmlStringsSettings.Settings__RootNode + "/" + XmlStringsSettings.Settings_ManualProfile__Main_Node + "/" + XmlStringsSettings.Settings_ManualProfile_Element)) != null)
            {
                // The default profiles are discarded only when the file contains at least one
                // profile element; a section without elements keeps the two defaults.
                if (nl.Count > 0)
                {
                    // Once the list is cleared, a file whose entries all fail validation leaves it
                    // empty; the defaults are not restored.
                    mpl.Clear();
                    foreach (XmlNode mpNode in nl)
                    {
                        string name = null;
                        // 99 is outside the accepted range, so a missing or unparsable speed
                        // rejects the entry; byte.TryParse also fails above 255, e.g. for "300".
                        byte speed = 99;

                        a = mpNode.Attributes[XmlStringsSettings.Settings_ManualProfile_Name_Attribute];
                        if (a != null)
                        {
                            name = a.Value;
                        }

                        a = mpNode.Attributes[XmlStringsSettings.Settings_ManualProfile_Speed_Attribute];
                        if (a != null && !string.IsNullOrEmpty(a.Value))
                        {
                            byte value;
                            if ((byte.TryParse(a.Value, out value)))
                            {
                                speed = value;
                            }

                        }


                        // An entry needs a name attribute (an empty name still counts) and a speed
                        // from 1 to 20; e.g. "25" parses but is dropped, and so is "0".
                        if (speed >= 1 && speed <= 20 && name != null)
                        {
                            mpl.Add(new ManualProfile(name, speed));
                        }

                    }

                }
            }

            //AutoProfile auslesen
            if ((nl = sc.SelectNodes("/" + XmlStringsSettings.Settings__RootNode + "/" + XmlStringsSettings.Settings_AutoProfile__Main_Node + "/" + XmlStringsSettings.Settings_AutoProfile_Element_Node)) != null)
            {
                if (nl.Count > 0)
                {
                    apl.Clear();
                    foreach (XmlNode apNode in nl)
                    {
                        string name = null;
                        // Same out-of-range starting speed as for manual profiles, so an entry
                        // without a parsable speed is rejected.
                        byte speed = 99;
                        string hardware_id = null;


                        a = apNode.Attributes[XmlStringsSettings.Settings_AutoProfile_Name_Attribute];
                        if (a != null)
                        {
                            name = a.Value;
                        }

                        a = apNode.Attributes[XmlStringsSettings.Settings_AutoProfile_Speed_Attribute];
                        if (a != null && !string.IsNullOrEmpty(a.Value))
                        {
                            byte value;
                            if ((byte.TryParse(a.Value, out value)))
                            {
                                speed = value;
                            }

                        }

                        a = apNode.Attributes[XmlStringsSettings.Settings_AutoProfile_HardwareID_Attribute];
                        // Unlike the name, an empty hardware_id counts as missing.
                        if (a != null && !string.IsNullOrEmpty(a.Value))
                        {
                            hardware_id = a.Value;
                        }


                        // An auto profile is kept only with a name, a non-empty hardware ID and a
                        // speed from 1 to 20; unlike addAutoProfile, this loop does not compare
                        // hardware IDs against earlier entries.
                        if (speed >= 1 && speed <= 20 && name != null && hardware_id != null)
                        {
                            apl.Add(new AutoProfile(name, speed, hardware_id));
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Streaming reader that matches the literal element names "language", "autoiconcolor",
        /// "normaliconcolor", "automode_active", "ballooninfo_active", "manual_profile" and
        /// "auto_profile" at any depth. Settings come from a "value" attribute and profiles from
        /// name, speed and hardware_id attributes; the XmlStringsSettings names are not used.
        /// Unlike load_v2, it does not reset the general settings first, so settings absent from
        /// the file keep their current values.
        /// </summary>
        public void load()
        {
            //Die Profile leeren
            apl.Clear();
            // Both lists are cleared up front, so they must already exist; if an exception escapes
            // later, they keep the profiles added up to that point.
            mpl.Clear();

            try
            {
                // Hier wird die XML Datei geöffnet
                using (XmlReader reader = XmlReader.Create(this.path))
                {
                    //Mit jedem read wird zum nächsten Knoten gesprungen
                    while (reader.Read())
                    {
                        // Sind die Eigenschaften eines Knotens (here Elements) gemeint?
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            //Hilfsvariablen für die Profile
                            string hardware_id = "";
                            string name = "";
                            // Declared inside the element branch, so each element starts with an
                            // empty name and hardware ID and speed 0, which fails the 1 to 20
                            // check unless a speed attribute sets it.
                            byte speed = 0;

                            switch (reader.Name)
                            {
                                case "language":
                                    if (reader.HasAttributes)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            //Bei folgender value Eigenschaft kann der Konfigurationswert eingelesen werden
                                            if (reader.Name.Equals("value"))
                                            {
                                                this.language = reader.Value;
                                            }
                                        }
                                    }
                                    break;

                                case "autoiconcolor":
                                    if (reader.HasAttributes)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name.Equals("value"))
                                            {
                                                // Convert.ToInt32 throws FormatException or
                                                // OverflowException, and Convert.ToBoolean throws
                                                // FormatException, on bad text; neither catch below
                                                // handles these, so one malformed value ends the
                                                // load with an exception.
                                                this.autoIconColor = Color.FromArgb(Convert.ToInt32(reader.Value));
                                            }
                                        }
                                    }
                                    break;

                                case "normaliconcolor":
                                    if (reader.HasAttributes)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name.Equals("value"))
                                            {
                                                this.manualIconColor = Color.FromArgb(Convert.ToInt32(reader.Value));
                                            }
                                        }
                                    }
                                    break;

                                case "automode_active":
                                    if (reader.HasAttributes)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name.Equals("value"))
                                            {
                                                this.automode = Convert.ToBoolean(reader.Value);
                                            }
                                        }
                                    }
                                    break;

                                case "ballooninfo_active":
                                    if (reader.HasAttributes)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name.Equals("value"))
                                            {
                                                this.ballooninfo = Convert.ToBoolean((reader.Value));
                                            }
                                        }
                                    }
                                    break;

                                case "manual_profile":
                                    if (reader.HasAttributes)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            //Bei folgender value Eigenschaft kann der Konfigurationswert eingelesen werden
                                            switch (reader.Name)
                                            {
                                                case "name":
                                                    name = reader.Value;
                                                    break;
                                                case "speed":
                                                    speed = Convert.ToByte(reader.Value);
                                                    break;
                                            }
                                        }
                                    }

                                    //Nur wenn die Einschränkungen eingehalten werden wird das Profil in die Liste aufgenommen
                                    if (speed >= 1 && speed <= 20)
                                    {
                                        // Only the speed is checked, so a profile without a name
                                        // attribute is added with an empty name; Convert.ToByte
                                        // above throws OverflowException for values over 255
                                        // instead of skipping the entry.
                                        mpl.Add(new ManualProfile(name, speed));
                                    }
                                    break;

                                case "auto_profile":
                                    if (reader.HasAttributes)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            //Bei folgender value Eigenschaft kann der Konfigurationswert eingelesen werden
                                            switch (reader.Name)
                                            {
                                                case "hardware_id":
                                                    hardware_id = reader.Value;
                                                    break;
                                                case "name":
                                                    name = reader.Value;
                                                    break;
                                                case "speed":
                                                    speed = Convert.ToByte(reader.Value);
                                                    break;
                                            }
                                        }
                                    }

                                    //Nur wenn die Einschränkungen eingehalten werden wird das Profil in die Liste aufgenommen
                                    if (!hardware_id.Equals("") && speed >= 1 && speed <= 20)
                                    {
                                        // An auto profile needs a non-empty hardware ID and a
                                        // speed from 1 to 20; its name may be empty.
                                        apl.Add(new AutoProfile(name, speed, hardware_id));
                                    }
                                    break;
                            }
                        }

                    }
                }
            }
            catch (FileNotFoundException fne)
            {
                // A missing file is logged as non-critical and replaced by defaults without
                // rethrowing, so the caller carries on with default settings.
                FileLogger.Log((byte)LogEntryLevel.Non_Critical_Error, (byte)LogEntryType.Setting_File, "FileNotFoundException until loading settings file, default settings will be loaded. " + fne.FileName);
                setDefault();
            }
            catch (UnauthorizedAccessException)
            {
                // Defaults are applied before rethrowing, so this object holds usable settings if
                // the caller catches the exception.
                FileLogger.Log((byte)LogEntryLevel.Critical_Error, (byte)LogEntryType.Setting_File, "SecurityException until loading settings file, default settings will be loaded. " + path);
                setDefault();
                throw;
            }
        }

        /// <summary>
        /// Returns an independent copy: DataContractSerializer writes this object to an in-memory
        /// stream and reads a new instance back, so the copy gets its own profile lists and edits
        /// to one instance do not show in the other.
        /// </summary>
        public UserSettings deepCopy()
        {
            if (!typeof(UserSettings).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(this, null))
            {
                return null;
            }

            System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(UserSettings));
            using (Stream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, this);
                // The rewind is required because ReadObject reads from the current position, which
                // after WriteObject is the end of the stream.
                stream.Seek(0, SeekOrigin.Begin);
                return (UserSettings)serializer.ReadObject(stream);
            }

        }
    }

}
