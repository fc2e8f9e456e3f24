/*
 * Checks, against a temporary file, which entries the static file logger writes at level
 * Non_Critical_Error. The assembly attribute turns off parallel runs across all test classes,
 * which share static state.
 */
using System;
using System.IO;

using MSMTray;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MSMTray.Tests
{
    public class FileLoggerTests
    {
        [Fact]
        public void writesOnlyAtOrBelowItsLevelButTheExceptionOverloadAlways()
        {
            string path = Path.GetTempFileName();
            FileLogger.init(path, (byte)LogEntryLevel.Non_Critical_Error);

            FileLogger.Log((byte)LogEntryLevel.Non_Critical_Error, (byte)LogEntryType.Setting_File, "at the level");
            FileLogger.Log((byte)LogEntryLevel.Critical_Error, (byte)LogEntryType.Setting_File, "above the level");
            // Level 3 is above the logger's level, yet this overload writes it, adding " :: " and
            // the exception's message.
            FileLogger.Log((byte)LogEntryLevel.Critical_Error, (byte)LogEntryType.RAW_Input, "forced", new Exception("cause"));

            string[] lines = File.ReadAllLines(path);
            // The file is read before this line, because the shared logger is then moved to a
            // fresh file at level 0.
            FileLogger.init(Path.GetTempFileName(), 0);

            Assert.Contains(lines, l => l.EndsWith(" 2 2 at the level"));
            Assert.DoesNotContain(lines, l => l.Contains("above the level"));
            Assert.Contains(lines, l => l.EndsWith(" 3 3 forced :: cause"));
        }
    }
}
