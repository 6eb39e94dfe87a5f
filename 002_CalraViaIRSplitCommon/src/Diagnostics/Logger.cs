/*
 * Static entry point for logging: each method forwards the exception or message to the shared
 * TxtLogWriter obtained through Singleton<TxtLogWriter>.Instance, which appends it to the log file
 * at the matching level.
 */
using System;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Common.Diagnostics
{
    public static class Logger
    {
        public static void WriteException(Exception exception, bool isCritical)
        {
            Singleton<TxtLogWriter>.Instance.WriteException(exception, isCritical);
        }

        public static void WriteError(string msg)
        {
            Singleton<TxtLogWriter>.Instance.WriteError(msg);
        }

        public static void WriteWarning(string msg)
        {
            Singleton<TxtLogWriter>.Instance.WriteWarning(msg);
        }

        public static void WriteInfo(string msg)
        {
            Singleton<TxtLogWriter>.Instance.WriteInfo(msg);
        }
    }
}
