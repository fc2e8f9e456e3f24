/*
 * Checks that every region and key the menus and forms request has a translation in English and in
 * German, and how a language change is signalled. The region is the requesting class's name:
 * TrayContextMenu passes its type name, with each item name as the key.
 */
using MSMTray.Language;
using Xunit;

namespace MSMTray.Tests
{
    public class LanguageBufferTests
    {
        /// <summary>
        /// One row per region and key that the code asks for. Each row becomes its own theory case,
        /// so a missing key shows up as its own failing case.
        /// </summary>
        public static readonly TheoryData<string, string> Keys = new TheoryData<string, string>
        {
            { "WPF_Form_Settings", "button_save_settings" }, { "WPF_Form_Settings", "button_cancel" },
            { "WPF_Form_Settings", "lable_currspeed_headline" }, { "WPF_Form_Settings", "label_gs_Language" },
            { "WPF_Form_Settings", "label_gs_IconMethode" }, { "WPF_Form_Settings", "label_gs_ic_auto_off" },
            { "WPF_Form_Settings", "label_gs_ic_auto_on" }, { "WPF_Form_Settings", "checkBox_balloon_info" },
            { "WPF_Form_Settings", "checkBox_updatecheck" }, { "WPF_Form_Settings", "tabitem_manualmode" },
            { "WPF_Form_Settings", "tabitem_automode" },
            { "WPF_Settings_AutomodeMain", "button_add_current_mouse" },
            { "WPF_Settings_AutomodeMain", "button_show_mouse_select_dialog" },
            { "WPF_Settings_AutomodeMain", "label_last_moved_mouse" },
            { "WPF_Settings_Add_Profil", "button1" },
            { "WPF_Automode_Mouse_Select", "column1.Header" }, { "WPF_Automode_Mouse_Select", "column2.Header" },
            { "WPF_Automode_Mouse_Select", "column3.Header" }, { "WPF_Automode_Mouse_Select", "button_cancel" },
            { "WPF_Automode_Mouse_Select", "button_add" },
            { "TrayContextMenu", "toolStripMenuItem_auto" }, { "TrayContextMenu", "toolStripMenuItem_settings" },
            { "TrayContextMenu", "toolStripMenuItem_debug" }, { "TrayContextMenu", "toolStripMenuItem_about" },
            { "TrayContextMenu", "toolStripMenuItem_quit" },
        };

        [Theory]
        [MemberData(nameof(Keys))]
        public void everyKeyTheCodeAsksForHasATranslationInBothLanguages(string region, string key)
        {
            foreach (string code in new[] { "en", "de" })
            {
                string text = new LanguageBuffer(code).getTranslation(region, key);

                Assert.False(string.IsNullOrWhiteSpace(text));
                // Besides blank text, the test counts this marker as a failed lookup.
                Assert.NotEqual("##LangERROR##", text);
            }
        }

        [Fact]
        public void changeLangaugeIgnoresAnUnknownCodeAndRaisesLanguageChangeForAKnownOne()
        {
            LanguageBuffer buffer = new LanguageBuffer("en");
            int raised = 0;
            // LanguageChange is static, so every buffer's change reaches this handler. The finally
            // block removes it even when an assertion fails, so later tests never call it.
            LanguageChangeEventHandler handler = () => raised++;
            LanguageBuffer.LanguageChange += handler;
            try
            {
                // An unknown code leaves the code at "en" and raises nothing; a known code
                // switches and raises exactly once.
                buffer.changeLangauge("xx");
                Assert.Equal("en", buffer.LanguageCode);
                Assert.Equal(0, raised);

                buffer.changeLangauge("de");
                Assert.Equal("de", buffer.LanguageCode);
                Assert.Equal(1, raised);
            }
            finally
            {
                LanguageBuffer.LanguageChange -= handler;
            }
        }
    }
}
