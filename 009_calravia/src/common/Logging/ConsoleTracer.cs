using System;

namespace calravia.common.Logging
{
    /// <summary>
    /// Writes to the console the messages at or below logLevel, and passes every message on to
    /// the attached logger (alsoLogger), which applies its own level.
    /// </summary>
    public class ConsoleTracer
    {
        public Logger.LogLevelType logLevel
        {
            get;
            private set;
        }

        public Logger alsoLogger
        {
            get;
            private set;
        }

        public ConsoleTracer()
        {
            logLevel = Logger.LogLevelType.ERROR;
        }

        public void resetLogger(Logger.LogLevelType level, Logger logger)
        {
            logLevel = level;
            alsoLogger = logger;
        }

        public void debug(string msg)
        {
            _Trace(Logger.LogLevelType.DEBUG, msg);
            if (alsoLogger != null) alsoLogger.Debug(msg);
        }

        public void info(string msg)
        {
            _Trace(Logger.LogLevelType.INFO, msg);
            if (alsoLogger != null) alsoLogger.Info(msg);
        }

        public void error(string msg)
        {
            _Trace(Logger.LogLevelType.ERROR, msg);
            if (alsoLogger != null) alsoLogger.Error(msg);
        }

        private void _Trace(Logger.LogLevelType level, string msg)
        {
            if (level <= logLevel)
            {
                Console.WriteLine(msg);
            }
        }
    }
}
