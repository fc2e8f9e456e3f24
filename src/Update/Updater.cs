/*
 * Fetches an XML update document from a fixed server address, copies its version, info text and
 * download location into a CurrentVersion together with how long the fetch and parsing took, and
 * compares dotted version strings to tell whether the server's is newer.
 */
namespace MSMTray.Update
{
    using System;
    using System.Diagnostics;
    using System.Xml;
    using System.Linq;

    class Updater
    {
        private static string UpdateServerUrl = "https://updateinfo.msm-maker.example/updateinfo.xml";

        /// <summary>
        /// Runs on the caller's thread and lets network and XML errors propagate; an element that
        /// is missing leaves the matching CurrentVersion field untouched.
        /// </summary>
        public static CurrentVersion checkUpdates()
        {
            Stopwatch TimeMeasurement = new Stopwatch();
            TimeMeasurement.Start();

            XmlDocument doc = new XmlDocument();

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // DTDs are ignored rather than processed, so a DOCTYPE in the response is not
            // resolved.
            readerSettings.DtdProcessing = DtdProcessing.Ignore;

            using (XmlReader reader = XmlReader.Create(UpdateServerUrl, readerSettings))
            {
                doc.Load(reader);
            }


            XmlNode root = doc.DocumentElement;
            XmlNode curNode = null;

            CurrentVersion cv = new CurrentVersion();

            // The paths start at the document root, so the root element must be MouseSpeedAppTray
            // for any field to be found.
            curNode = root.SelectSingleNode("/MouseSpeedAppTray/UpdateInfo/Version");
            if (curNode != null)
            {
                cv.version = curNode.InnerText;
            }

            curNode = root.SelectSingleNode("/MouseSpeedAppTray/UpdateInfo/Infotext");
            if (curNode != null)
            {
                cv.Info = curNode.InnerText;                            
            }


            curNode = root.SelectSingleNode("/MouseSpeedAppTray/UpdateInfo/DownloadLocation");
            if (curNode != null)
            {
                cv.DownloadLocation = curNode.InnerText;                            
            }



            TimeMeasurement.Stop();
            TimeSpan ts2 = TimeMeasurement.Elapsed;
            // Formats hours:minutes:seconds.hundredths; 1.234 seconds becomes 00:00:01.23.
            cv.duration = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts2.Hours, ts2.Minutes, ts2.Seconds, ts2.Milliseconds / 10);



            return cv;
        }

        /// <summary>
        /// Compares up to four dot-separated parts as integers from the left, and the first part
        /// that differs decides; "1.4.2" against "1.10.0" is true because 10 &gt; 4. Parts count
        /// only while both strings have them, so "1.2" against "1.2.5" is false, equal versions are
        /// false, and a non-numeric part makes int.Parse throw.
        /// </summary>
        public static bool isNewer(string currentVersion, string serverVersion)
        {
            string[] cv = currentVersion.Split('.');
            string[] sv = serverVersion.Split('.');

            if (int.Parse(sv[0]) > int.Parse(cv[0]))
            {
                return true;
            }
            if (int.Parse(sv[0]) < int.Parse(cv[0]))
            {
                return false;
            }

            if (
                (cv.Count() >= 2) && (sv.Count() >= 2)
                )
            {
                if (int.Parse(sv[1]) > int.Parse(cv[1]))
                {
                    return true;
                }
                if (int.Parse(sv[1]) < int.Parse(cv[1]))
                {
                    return false;
                }
            }

            if (
                (cv.Count() >= 3) && (sv.Count() >= 3)
                )
            {
                if (int.Parse(sv[2]) > int.Parse(cv[2]))
                {
                    return true;
                }
                if (int.Parse(sv[2]) < int.Parse(cv[2]))
                {
                    return false;
                }
            }
          
            if (
                (cv.Count() >= 4) && (sv.Count() >= 4)
                )
            {
                if (int.Parse(sv[3]) > int.Parse(cv[3]))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
