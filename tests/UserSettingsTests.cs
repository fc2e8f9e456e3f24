/*
 * Tests the settings file in both formats. Covers saving and reloading with load_v2, how load_v2
 * treats invalid entries, empty sections and a missing file, the older format read by load, and
 * deepCopy. Each test uses its own temporary file, written by writeFile when it needs hand-made
 * XML.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;

using MSMTray.Settings;
using Xunit;

namespace MSMTray.Tests
{
    public class UserSettingsTests
    {
        private static string writeFile(string xml)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void saveThenLoadV2BringsBackEverySettingAndBothProfileLists()
        {
            string path = Path.GetTempFileName();
            UserSettings saved = new UserSettings(path);
            saved.Language = "de";
            // Colours are compared by ToArgb below, as Color equality also weighs a colour's name
            // and kind, not just its ARGB value.
            saved.AutoIconColor = Color.FromArgb(255, 0, 128, 64);
            saved.ManualIconColor = Color.FromArgb(200, 10, 20, 30);
            saved.Automode = true;
            saved.Ballooninfo = false;
            saved.UpdateCheck = true;
            // The two default profiles are cleared so only these three come back. Their order is
            // not by speed, and the test expects it kept.
            saved.ManualProfiles.Clear();
            saved.ManualProfiles.Add(new ManualProfile("slow", 3));
            saved.ManualProfiles.Add(new ManualProfile("fast", 20));
            saved.ManualProfiles.Add(new ManualProfile("middle", 11));
            // Fresh settings hold no auto profiles, so exactly these two are expected back.
            saved.AutoProfiles.Add(new AutoProfile("office", 7, "VID_046D&PID_C077"));
            saved.AutoProfiles.Add(new AutoProfile("travel", 15, "VID_1111&PID_2222"));
            saved.save();

            // A second instance on the same path, so every value must come from the file, not from
            // the saved object.
            UserSettings loaded = new UserSettings(path);
            loaded.load_v2();

            Assert.Equal("de", loaded.Language);
            Assert.Equal(saved.AutoIconColor.ToArgb(), loaded.AutoIconColor.ToArgb());
            Assert.Equal(saved.ManualIconColor.ToArgb(), loaded.ManualIconColor.ToArgb());
            Assert.True(loaded.Automode);
            Assert.False(loaded.Ballooninfo);
            Assert.True(loaded.UpdateCheck);
            Assert.Equal(new[] { "slow:3", "fast:20", "middle:11" }, loaded.ManualProfiles.Select(p => p.Name + ":" + p.Speed));
            Assert.Equal(new[] { "office:7:VID_046D&PID_C077", "travel:15:VID_1111&PID_2222" },
                loaded.AutoProfiles.Select(p => p.Name + ":" + p.Speed + ":" + p.HardwareID));
        }

        [Fact]
        public void loadV2DropsInvalidProfilesAndKeepsTheDefaultForAnUnknownLanguage()
        {
            // The language "xx" is unknown. Of the manual profiles only "ok" survives: speed 0,
            // speed 21 and a missing Name drop theirs. Of the auto profiles, which give the id in
            // the HarwdareID attribute, only "ok" survives: a missing id, a missing Name and speed
            // 30 drop theirs.
            string path = writeFile(
                "<MouseSpeedAppTray><GeneralSettings><Language value=\"xx\" /></GeneralSettings>" +
                "<ManualProfiles><ManualProfile Name=\"ok\" Speed=\"5\" /><ManualProfile Name=\"zero\" Speed=\"0\" />" +
                "<ManualProfile Name=\"high\" Speed=\"21\" /><ManualProfile Speed=\"6\" /></ManualProfiles>" +
                "<AutoProfiles><AutoProfile Name=\"ok\" Speed=\"9\" HarwdareID=\"VID_1\" /><AutoProfile Name=\"no id\" Speed=\"9\" />" +
                "<AutoProfile Speed=\"9\" HarwdareID=\"VID_2\" /><AutoProfile Name=\"high\" Speed=\"30\" HarwdareID=\"VID_3\" /></AutoProfiles>" +
                "</MouseSpeedAppTray>");
            UserSettings settings = new UserSettings(path);

            settings.load_v2();

            Assert.Equal("en", settings.Language);
            Assert.Equal(new[] { "ok:5" }, settings.ManualProfiles.Select(p => p.Name + ":" + p.Speed));
            Assert.Equal(new[] { "VID_1" }, settings.AutoProfiles.Select(p => p.HardwareID));
        }

        [Fact]
        public void loadV2KeepsTheDefaultProfilesForAnEmptySection()
        {
            // An empty ManualProfiles section keeps the two default profiles, speeds 10 and 18,
            // instead of leaving the list empty.
            UserSettings settings = new UserSettings(writeFile("<MouseSpeedAppTray><ManualProfiles /></MouseSpeedAppTray>"));

            settings.load_v2();

            Assert.Equal(new[] { 10, 18 }, settings.ManualProfiles.Select(p => p.Speed));
        }

        [Fact]
        public void loadV2ThrowsForAMissingFileWithTheDefaultsInPlace()
        {
            UserSettings settings = new UserSettings(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"));
            // These changes must be undone: load_v2 puts the defaults back before it fails on the
            // missing file. So Automode is false and the two default profiles return.
            settings.Automode = true;
            settings.ManualProfiles.Clear();

            Assert.Throws<FileNotFoundException>(() => settings.load_v2());

            Assert.False(settings.Automode);
            Assert.Equal(2, settings.ManualProfiles.Count);
        }

        [Fact]
        public void loadReadsTheOlderFormat()
        {
            // The older format uses lowercase element names and stores colours as ARGB integers.
            // The manual profile at speed 25 and the auto profile with no hardware_id are dropped.
            string path = writeFile(
                "<settings><language value=\"de\" /><autoiconcolor value=\"-16744384\" /><normaliconcolor value=\"-256\" />" +
                "<automode_active value=\"True\" /><ballooninfo_active value=\"False\" />" +
                "<manual_profile name=\"home\" speed=\"4\" /><manual_profile name=\"off\" speed=\"25\" />" +
                "<auto_profile hardware_id=\"VID_9\" name=\"desk\" speed=\"12\" /><auto_profile name=\"no id\" speed=\"12\" /></settings>");
            UserSettings settings = new UserSettings(path);

            settings.load();

            Assert.Equal("de", settings.Language);
            Assert.Equal(-16744384, settings.AutoIconColor.ToArgb());
            Assert.Equal(-256, settings.ManualIconColor.ToArgb());
            Assert.True(settings.Automode);
            Assert.False(settings.Ballooninfo);
            Assert.Equal(new[] { "home:4" }, settings.ManualProfiles.Select(p => p.Name + ":" + p.Speed));
            Assert.Equal(new[] { "desk:12:VID_9" }, settings.AutoProfiles.Select(p => p.Name + ":" + p.Speed + ":" + p.HardwareID));
        }

        [Fact]
        public void deepCopyGivesListsOfItsOwn()
        {
            UserSettings settings = new UserSettings(Path.GetTempFileName());
            settings.Automode = true;

            UserSettings copy = settings.deepCopy();
            // Changes to the copy's lists must not reach the original, which keeps its two default
            // manual profiles and no auto profiles.
            copy.ManualProfiles.Clear();
            copy.AutoProfiles.Add(new AutoProfile("new", 5, "VID_5"));

            Assert.True(copy.Automode);
            Assert.Equal(2, settings.ManualProfiles.Count);
            Assert.Empty(settings.AutoProfiles);
        }
    }
}
