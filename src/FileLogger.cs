/*
 * Keeps one shared logger whose path and level are set by init and then used by every static Log
 * call. Each written entry becomes a LogEntry and is appended to the file as one CRLF-terminated
 * UTF-8 line holding the timestamp, level, source type and text, separated by spaces.
 */
using System;
using System.Text;
using System.IO;

namespace MSMTray
{
    public struct LogEntry
    {
        private String timestamp;
        private byte level;
        private byte sourceType;
        private String text;
        public String Timestamp
        {
            get{return timestamp;}
        }
        public byte Level
        {
            get { return level; }
        }
        public byte SourceType
        {
            get { return sourceType; }
        }
        public String Text
        {
            get { return text; }
        }
        public LogEntry(byte level, byte sourceType, String text)
        {
            // The "u" pattern is sortable, so log lines stay in order under plain text sorting. It
            // marks the time as UTC, so UTC is taken.
            this.timestamp = DateTime.UtcNow.ToString("u");
            this.level = level;
            this.sourceType = sourceType;
            this.text = text;
        }

    }

    public sealed class FileLogger
    {
        private String path = "";
        private byte loggingLevel = 0;

        // Variabel für die "einzige" Instanz
        private static readonly FileLogger logger = new FileLogger();

        /// <summary>
        /// An entry is written when its level is at most the configured level, so lower numbers
        /// rank higher. With 3 configured, level 2 is written and level 4 is skipped.
        /// </summary>
        public static void Log(byte level, byte sourceType, String text)
        {
            if (logger.loggingLevel >= level)
            {
                logger.newLogEntry(level, sourceType, text);
            }
        }

        /// <summary>
        /// This overload does not check the configured level. It appends the exception message
        /// after " :: ".
        /// </summary>
        public static void Log(byte level, byte sourceType, String text, Exception ex)
        {
            logger.newLogEntry(level, sourceType, text + " :: "+ex.Message);
        }

        public static void init(String path,byte loggingLevel)
        {
            logger.path = path;
            logger.loggingLevel = loggingLevel;
            // The start entry calls newLogEntry directly, so it is written at level 4 even when
            // the configured level is 1.
            if (loggingLevel>0)
            {
                logger.newLogEntry(4,0, "start log with logging level "+logger.loggingLevel);
            }
          
        }

        private void newLogEntry(byte level, byte sourceType, String text)
        {
            // The file is opened in append mode and closed for each entry, so each line is flushed
            // to disk before Log returns.
            StreamWriter w = new StreamWriter(path, true,Encoding.UTF8);
            w.Write(formatLogEntry(new LogEntry(level,sourceType,text))+"\r\n");
            w.Close();
        }

        private String formatLogEntry(LogEntry e)
        {
            return e.Timestamp + " " + e.Level + " " + e.SourceType + " " + e.Text;
        }

    }
}
