/*
 * Appends timestamped lines to one file and keeps a message only when its level is at or below the
 * set level. Until SetLogFileParams runs, every message is dropped.
 */
using System;
using System.IO;

namespace calravia.common.Logging
{
    /// <summary>
    /// File logger: SetLogFileParams opens the file logApp in the folder logDir (created if
    /// missing); only messages at or below the current level are written.
    /// </summary>
    public class Logger
    {
        public enum LogLevelType
        {
            /// <summary>
            /// Writes nothing, since every message level is higher.
            /// </summary>
            NONE = 0,
            ERROR = 1,
            INFO = 2,
            DEBUG = 3
        }

        /// <summary>
        /// At INFO, ERROR and INFO lines are kept and DEBUG lines are dropped.
        /// </summary>
        private LogLevelType _level = LogLevelType.INFO;
        private string _logFilePath;
        private readonly object _lock = new object();

        public void SetLevel(LogLevelType level)
        {
            _level = level;
        }

        public void SetLevel(int level)
        {
            // The int is cast without a check: 3 or more keeps every message, and 0 or less keeps
            // none.
            SetLevel((LogLevelType)level);
        }

        public void SetLogFileParams(string logApp, string logDir)
        {
            Directory.CreateDirectory(logDir);
            _logFilePath = Path.Combine(logDir, logApp);
            // Creates the file if it is missing and leaves any existing content as it is.
            File.AppendAllText(_logFilePath, string.Empty);
        }

        public void Debug(string msg)
        {
            _Write(LogLevelType.DEBUG, msg);
        }

        public void Info(string msg)
        {
            _Write(LogLevelType.INFO, msg);
        }

        public void Error(string msg)
        {
            _Write(LogLevelType.ERROR, msg);
        }

        public void ErrorExc(string msg, Exception ex)
        {
            _Write(LogLevelType.ERROR, msg + ": " + ex);
        }

        private void _Write(LogLevelType level, string msg)
        {
            if (level > _level || _logFilePath == null)
            {
                return;
            }
            lock (_lock)
            {
                // The level name is left-aligned in five characters, so the messages of all levels
                // start in the same column.
                File.AppendAllText(_logFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1,-5} {2}{3}", DateTime.Now, level, msg, Environment.NewLine));
            }
        }
    }
}
