/*
 * Provides one shared UserSettings, created lazily under a lock and checked before and after
 * taking it so only one is made. Call Initialize with a path before the first Instance read;
 * otherwise Instance builds one with the parameterless constructor and later Initialize calls do
 * nothing.
 */
using System;

namespace MSMTray.Settings
{
    public sealed class GeneralUserSettings
    {

        static UserSettings instance;
        /// <summary>
        /// The private constructor stops anyone from creating this holder.
        /// </summary>
        private GeneralUserSettings() { }

        public static void Initialize(string path) 
        {
            if (instance == null)
                lock (syncRoot)
                    if (instance == null)
                        instance = new UserSettings(path);
        }

        public static UserSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new UserSettings();
                    }
                }

                return instance;
            }
        }

        private static object syncRoot = new Object();
    }
}
