/*
 * Tests reading update information from the server, the version comparison, and switching auto
 * start on and off.
 */
using MSMTray.Update;
using Xunit;

namespace MSMTray.Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// Needs the update stand-in served on this machine (stubs/update-server, see the README).
        /// </summary>
        [Fact]
        public void checkUpdatesReadsTheServersVersionInfoAndDownloadLocation()
        {
            CurrentVersion cv = Updater.checkUpdates();

            Assert.Equal("1.1.0.0", cv.version);
            Assert.Equal("Stand-in release notes.", cv.Info);
            Assert.Equal("https://updateinfo.msm-maker.example/download.html", cv.DownloadLocation);
            // The server's version must also be newer than this assembly's own version.
            Assert.True(Updater.isNewer(typeof(Updater).Assembly.GetName().Version.ToString(), cv.version));
        }

        [Theory]
        [InlineData("1.0.0.0", "1.1.0.0", true)]
        [InlineData("1.0.0.0", "1.0.1.0", true)]
        [InlineData("1.0.0.0", "1.0.0.1", true)]
        [InlineData("1.2.0.0", "1.1.9.9", false)]
        [InlineData("1.0.2.0", "1.0.1.9", false)]
        [InlineData("1.2.3.4", "1.2.3.4", false)]
        [InlineData("1.0.5.0", "1.1", true)]
        [InlineData("1.0.5.0", "1.0", false)]
        [InlineData("1.9.0.0", "2.0.0.0", true)]
        [InlineData("2.0.0.0", "1.9.9.9", false)]
        public void isNewerComparesEachPartThatBothHave(string current, string server, bool newer)
        {
            Assert.Equal(newer, Updater.isNewer(current, server));
        }
    }

    public class AutoStartTests
    {
        [Fact]
        public void setAutoStartEnablesAndDisablesTheEntry()
        {
            MSMTrayApp.setAutoStart(true);
            Assert.True(MSMTrayApp.isAutoStartEnabled());

            // The test ends with auto start switched off.
            MSMTrayApp.setAutoStart(false);
            Assert.False(MSMTrayApp.isAutoStartEnabled());
        }
    }
}
