/*
 * Holds one shared set of UI translations read from an XML resource embedded in the assembly.
 * Construction loads the document, fills a code-to-name table from its language entries and starts
 * on the default code; getTranslation then picks a text by region, element key and current code.
 * Initialize or the Instance getter creates the shared object, and whichever runs first sets the
 * starting language. Switching to a listed code raises a static event so listeners can re-read
 * their texts.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace MSMTray.Language
{
    public delegate void LanguageChangeEventHandler();

    public sealed class LanguageBuffer
    {
        /// <summary>
        /// Volatile so the unlocked null check in Instance and Initialize sees a fully built
        /// object.
        /// </summary>
        private static volatile LanguageBuffer instance;
        private static object syncRoot = new Object();

        public static event LanguageChangeEventHandler LanguageChange;

        private XmlNode rootXmlNode;
        private Hashtable languages;
        private string languagecode;

        public Hashtable Languages
        {
            get { return this.languages; }
        }

        public string LanguageCode
        {
            get { return this.languagecode; }
            // Assigns without checking the language table or raising LanguageChange, unlike
            // changeLangauge.
            set { this.languagecode = value; }
        }

        public LanguageBuffer()
        {
            init();
        }

        public LanguageBuffer(string languageCode)
        {
            init();
            this.changeLangauge(languageCode);
        }

        private void init()
        {
            XmlDocument xml = new XmlDocument();

            Assembly asm = Assembly.GetExecutingAssembly();

            using (System.IO.Stream s = asm.GetManifestResourceStream("MSMTray.Language.language.xml"))
            {
                xml.Load(s);
            }

            this.rootXmlNode = xml.DocumentElement;

            this.loadLanguages();
            this.languagecode = getDefaultLanguageCode();
        }

        public void changeLangauge(string languagecode)
        {
            // An unknown code is ignored without error, keeping the current language and firing no
            // event.
            if (checkLanguageCode(languagecode))
            {
                this.languagecode = languagecode;
                if (LanguageChange != null)
                {
                    LanguageChange();
                }
            }
        }

        public string getTranslation(string region, string name)
        {
            // Example: region "WPF_Automode_Mouse_Select", name "button_add" and code "en" match
            // the translation with code "en" under element button_add in that region; a double
            // quote in any value ends its literal early and the XPathException handler returns the
            // marker.
            string xpath = "region[@key=\"" + region + "\"]/element[@key=\"" + name + "\"]/translation[@code=\"" + languagecode + "\"]";

            try
            {
                XmlNode node = this.rootXmlNode.SelectSingleNode(xpath);
                // SelectSingleNode returns null when nothing matches, so reading InnerText throws
                // and a missing entry yields the error marker.
                return node.InnerText;
            }
            catch (System.Xml.XPath.XPathException)
            {
                return "##LangERROR##";
            }
            catch (NullReferenceException)
            {
                return "##LangERROR##";
            }

        }

        public void setLanguage(string region, System.Windows.Controls.Button button)
        {
            // Goes through the shared Instance rather than this object, and uses the control's
            // Name as the element key.
            button.Content = Instance.getTranslation(region, button.Name);
        }

        public void setLanguage(string region, System.Windows.Controls.Label lable)
        {
            lable.Content = Instance.getTranslation(region, lable.Name);
        }

        public void setLanguage(string region, System.Windows.Controls.CheckBox checkbox)
        {
            checkbox.Content = Instance.getTranslation(region, checkbox.Name);
        }

        public void setLanguage(string region, TabItem tabitem)
        {
            tabitem.Header = Instance.getTranslation(region, tabitem.Name);
        }
        public string getOsLanguage()
        {
            return System.Globalization.CultureInfo.InstalledUICulture.Name;
        }

        public static string getDefaultLanguageCode()
        {
            return "en";
        }

        public bool checkLanguageCode(string languagecode)
        {
            return this.languages.ContainsKey(languagecode);
        }

        public void loadLanguages()
        {
            this.languages = new Hashtable();
            if (this.rootXmlNode != null)
            {
                XmlNodeList xml_languages = this.rootXmlNode.SelectNodes("languages/language");
                foreach (XmlNode nn in xml_languages)
                {
                    // Hashtable.Add throws on a repeated code, and a language element without a
                    // code attribute fails on the null attribute.
                    languages.Add(nn.Attributes["code"].Value, nn.InnerText);
                }
            }
        }

        public static string getHelperString<T>(DependencyObject depObj) where T : DependencyObject
        {
            String s = "";

            foreach (object child in LogicalTreeHelper.GetChildren(depObj))
            {
                s += child.ToString() + "\n";
            }
            return s;
        }


        public static string FindVisualChildren<T>(DependencyObject depObj)
        {
            string s = "";

            foreach (object child in LogicalTreeHelper.GetChildren(depObj))
            {
                s += child.ToString() + "\n";
            }
            return s;
        }



        #region statische Methoden

        /// <summary>
        /// Has no effect once an instance exists, including one created earlier by Instance with
        /// the default language.
        /// </summary>
        public static void Initialize(string languageCode)
        {
            if (instance == null)
            {
                // The second null check inside the lock stops two threads that both passed the
                // first from each building an instance.
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new LanguageBuffer(languageCode);
                }
            }
        }

        /// <summary>
        /// Holt die zentrale (Singleton)
        /// Instanz des Sprachpuffers und erzeugt 
        /// sozusagen "on demand" eine Instanz falls noch nicht geschehen.
        /// </summary>
        public static LanguageBuffer Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new LanguageBuffer();
                    }
                }
                return instance;
            }
        }
        #endregion
    }
}
