/*
 * Appends log entries to _IrSplit.log in the application's log folder, reopening the file in
 * append mode for every entry instead of keeping it open. _WriteMessage formats plain messages
 * with a level label, while exceptions go to ExceptionStreamWriter on the same kind of stream.
 * Both paths hold m_locker, so entries written through this instance do not interleave.
 */
using System;
using System.IO;
using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Common.Diagnostics
{
    internal class TxtLogWriter : Singleton<TxtLogWriter>
    {
        #region Private Constants

        private const string k_entrySeparator = "-----------------------------------------------------------";

        #endregion

        #region Private Members

        private readonly string m_logFilePath;
        private readonly object m_locker = new object();

        #endregion

        #region Constructors

        private TxtLogWriter()
        {
            // The path is resolved once, when the instance is constructed.
            m_logFilePath = Path.Combine(AppFolderManager.GetFolder(eAppFolderType.LogFolder), "_IrSplit.log");
        }

        #endregion

        #region Private Routines

        private FileStream _CreateStream()
        {
            // Append creates the file if it is missing; FileShare.Read lets other readers open the
            // log while it is being written.
            return new FileStream(m_logFilePath, FileMode.Append, FileAccess.Write, FileShare.Read);
        }

        private void _WriteMessage(string msg, string level)
        {
            lock (m_locker)
            {
                using (var stream = _CreateStream())
                {
                    using (var wr = new StreamWriter(stream))
                    {
                        wr.WriteLine(k_entrySeparator);
                        // Each entry is a separator line, a local timestamp with the level, the
                        // message after a label padded to 14 characters, and a blank line.
                        wr.WriteLine(DateTime.Now + "\t" + "*** " + level + " ***");
                        wr.WriteLine("\tDescription:".PadRight(14) + msg);
                        wr.WriteLine(string.Empty);

                        wr.Flush();
                        wr.Close();
                    }

                    stream.Close();
                }
            }
        }

        #endregion

        #region Internal Routines

        internal void WriteException(Exception exception, bool isCritical)
        {
            Check.ValidateNotNullPrecondition(exception);

            lock (m_locker)
            {
                using (var stream = _CreateStream())
                {
                    using (var wr = new ExceptionStreamWriter(stream))
                    {
                        wr.WriteException(exception, isCritical);
                        wr.Close();

                        stream.Close();
                    }
                }
            }
        }

        internal void WriteError(string msg)
        {
            _WriteMessage(msg, "ERROR");
        }

        internal void WriteWarning(string msg)
        {
            _WriteMessage(msg, "WARNING");
        }

        internal void WriteInfo(string msg)
        {
            _WriteMessage(msg, "INFO");
        }

        #endregion        
    }

}
