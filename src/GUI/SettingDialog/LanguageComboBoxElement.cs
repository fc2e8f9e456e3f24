using System;

namespace MSMTray.GUI.SettingDialog
{
    /// <summary>
    /// Holds the language information for display in the dropdown list
    /// </summary>
    public class LanguageComboBoxElement
    {
        private String _Name;
        private String _Code;

        /// <summary>
        /// The XAML combo box uses "Name" as DisplayMemberPath and "Code" as SelectedValuePath.
        /// Renaming either property breaks the display or the selection.
        /// </summary>
        public String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public String Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        public LanguageComboBoxElement(String name, String code)
        {
            this.Name = name;
            this.Code = code;
        }

    }
}
