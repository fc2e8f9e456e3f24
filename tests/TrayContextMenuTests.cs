/*
 * Builds tray menus from fresh settings and checks the item order, the debug and auto items, the
 * translated texts, and which handler each click reaches.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using MSMTray.GUI;
using MSMTray.Language;
using MSMTray.Settings;
using Xunit;

namespace MSMTray.Tests
{
    public class TrayContextMenuTests
    {
        /// <summary>
        /// Fresh settings hold two default manual profiles. A third, "third", is added, so the menu
        /// gets three profile items, with automode as given.
        /// </summary>
        private static UserSettings settings(bool automode)
        {
            UserSettings settings = new UserSettings(Path.GetTempFileName());
            settings.ManualProfiles.Add(new ManualProfile("third", 4));
            settings.Automode = automode;
            return settings;
        }

        [Fact]
        public void holdsOneItemPerManualProfileInOrderThenTheNamedItems()
        {
            UserSettings s = settings(false);

            TrayContextMenu menu = new TrayContextMenu(false, s, (o, e) => { }, (o, e) => { });

            Assert.Equal(s.ManualProfiles, menu.Items.OfType<toolStripMenuItemProfile>().Select(i => i.Profile));
            // Skipping the profile items leaves the named items in order, with no debug item
            // because debug mode is off.
            Assert.Equal(new[] { "toolStripMenuItem_auto", "toolStripMenuItem_settings", "toolStripMenuItem_about", "toolStripMenuItem_quit" },
                menu.Items.Cast<ToolStripItem>().Skip(s.ManualProfiles.Count).Select(i => i.Name));
            Assert.False(((ToolStripMenuItem)menu.Items["toolStripMenuItem_auto"]).Checked);
            Assert.Equal(LanguageBuffer.Instance.getTranslation("TrayContextMenu", "toolStripMenuItem_quit"), menu.Items["toolStripMenuItem_quit"].Text);
        }

        [Fact]
        public void debugModeAddsTheDebugItemAndAutoModeChecksTheAutoItem()
        {
            TrayContextMenu menu = new TrayContextMenu(true, settings(true), (o, e) => { }, (o, e) => { });

            // The string indexer gives null for a name not in the menu, so NotNull proves the
            // debug item exists.
            Assert.NotNull(menu.Items["toolStripMenuItem_debug"]);
            Assert.True(((ToolStripMenuItem)menu.Items["toolStripMenuItem_auto"]).Checked);
        }

        [Fact]
        public void clicksGoToTheProfileHandlerOrTheMenuHandler()
        {
            object profileSender = null;
            object menuSender = null;
            TrayContextMenu menu = new TrayContextMenu(false, settings(false), (o, e) => menuSender = o, (o, e) => profileSender = o);

            // Items[0] is the first profile item, so its click goes to the profile handler with
            // the item as sender.
            menu.Items[0].PerformClick();
            menu.Items["toolStripMenuItem_quit"].PerformClick();

            Assert.Same(menu.Items[0], profileSender);
            Assert.Same(menu.Items["toolStripMenuItem_quit"], menuSender);
        }
    }
}
