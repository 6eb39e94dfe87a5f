/*
 * Writes exceptions as readable text entries to a stream. WriteException prints a separator, a
 * timestamp and the main exception's details. It then walks the InnerException chain through
 * _WriteInnerException, which recurses, and lists LoaderExceptions wherever a
 * ReflectionTypeLoadException appears. Each entry ends with a blank line and a flush.
 */
using System;
using System.IO;
using System.Reflection;


namespace CalraVia.IRSplit.Common.Diagnostics
{
    public class ExceptionStreamWriter : StreamWriter
    {
        /// <summary>
        /// Dashed line that opens each entry, so consecutive entries stay apart in the log.
        /// </summary>
        private const string k_entrySeparator = "-----------------------------------------------------------";

        public ExceptionStreamWriter(Stream oStream)
            : base(oStream)
        {
            Check.ValidateNotNullPrecondition(oStream);
        }

        private void _WriteInnerException(Exception oException)
        {
            Check.ValidateNotNullPrecondition(oException);

            WriteLine("");
            WriteLine("[INNER EXCEPTION]");
            // PadRight(14) brings the labels to one width so the values line up in a column.
            WriteLine("\tType:".PadRight(14) + oException.GetType());
            WriteLine("\tDescription:".PadRight(14) + oException.Message);
            WriteLine("\tStackTrace:".PadRight(14) + oException.StackTrace);

            if (oException.InnerException != null)
            {
                // Recursion follows the chain to its end, writing one [INNER EXCEPTION] block per
                // level, outermost first.
                _WriteInnerException(oException.InnerException);
            }

            _TryWriteInnerLoaderExceptions(oException);
        }

        /// <summary>
        /// Only ReflectionTypeLoadException carries LoaderExceptions; for every other type this
        /// writes nothing.
        /// </summary>
        private void _TryWriteInnerLoaderExceptions(Exception oException)
        {
            if (oException is ReflectionTypeLoadException)
            {
                _WriteInnerLoaderExceptions(oException as ReflectionTypeLoadException);
            }
        }

        private void _WriteInnerLoaderExceptions(ReflectionTypeLoadException oException)
        {
            Check.ValidateNotNullPrecondition(oException);


            WriteLine("");
            WriteLine("[INNER LOADER EXCEPTIONS]");

            // LoaderExceptions can contain null entries; they are skipped.
            foreach (Exception exception in oException.LoaderExceptions)
            {
                if (exception == null) continue;
                WriteLine("\t- " + exception.Message);
            }
        }

        public void WriteException(Exception oException, bool isCritical)
        {
            Check.ValidateNotNullPrecondition(oException);

            WriteLine(k_entrySeparator);
            // DateTime.Now is local time, formatted with the current culture.
            WriteLine(DateTime.Now + "\t*** EXCEPTION ***");
            WriteLine("\tType:".PadRight(14) + oException.GetType());
            WriteLine("\tCritical:".PadRight(14) + isCritical);
            WriteLine("\tDescription:".PadRight(14) + oException.Message);
            WriteLine("\tStackTrace:".PadRight(14) + oException.StackTrace);

            if (oException.InnerException != null)
            {
                _WriteInnerException(oException.InnerException);
            }

            _TryWriteInnerLoaderExceptions(oException);

            WriteLine("");

            // Flushing here pushes the whole entry to the stream at once, so it is written even if
            // the writer is never closed.
            Flush();
        }
    }
}
