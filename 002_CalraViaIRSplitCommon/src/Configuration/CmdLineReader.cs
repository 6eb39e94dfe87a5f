/*
 * Reads switches of the form /name:value from the raw process command line,
 * Environment.CommandLine, by plain substring search rather than from parsed arguments. Matching
 * ignores case unless the reader is built with matchSwitchCase true. SwitchExist tests for a
 * switch followed by a space. TryGetSwitchValue returns the text after /name: up to the next '/',
 * and GetSwitchValue also requires that text to be non-empty.
 */
using System;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Common.Configuration
{
    public class CmdLineReader
    {
        #region Private Members

        private readonly bool m_matchSwitchCase;

        #endregion

        #region Constructors

        public CmdLineReader()
            : this(false)
        {
        }

        public CmdLineReader(bool matchSwitchCase)
        {
            m_matchSwitchCase = matchSwitchCase;
        }

        #endregion

        #region Private Routines

        /// <summary>
        /// Adds the "/" prefix and ":" suffix when they are missing, so "out" and "/out:" both
        /// become "/out:".
        /// </summary>
        private string _DecorateSwitch(string theSwitch)
        {
            if (!theSwitch.StartsWith(SwitchPrefix))
                theSwitch = SwitchPrefix + theSwitch;

            if (!theSwitch.EndsWith(SwitchSuffix))
                theSwitch += SwitchSuffix;

            return theSwitch;
        }

        #endregion

        #region Public Routines

        public bool SwitchExist(string theSwitch)
        {
            Check.ValidateNotNullPrecondition(theSwitch);

            if (!theSwitch.StartsWith(SwitchPrefix))
                theSwitch = SwitchPrefix + theSwitch.Trim();

            // The trailing space on both strings makes the match end at a word boundary: "/v" is
            // found in "/v /x" and at the end of the line, but not in "/verbose".
            theSwitch = theSwitch.Trim() + " ";
            string commandLine = (Environment.CommandLine + " ");
            if (!m_matchSwitchCase)
            {
                commandLine = commandLine.ToUpper();
                theSwitch = theSwitch.ToUpper();
            }

            int nPosition = commandLine.IndexOf(theSwitch);

            return (nPosition != -1);
        }

        public string GetSwitchValue(string theSwitch)
        {
            Check.ValidateNotNullPrecondition(theSwitch);

            string sReturnString = TryGetSwitchValue(theSwitch);

            // Throws when the switch is absent or its value is empty, because TryGetSwitchValue
            // returns the empty string in both cases.
            Check.ValidateNotNullPostcondition(sReturnString);
            return sReturnString;
        }

        public string TryGetSwitchValue(string theSwitch)
        {
            Check.ValidateNotNullPrecondition(theSwitch);

            theSwitch = _DecorateSwitch(theSwitch);

            string commandLine = Environment.CommandLine;

            if (!m_matchSwitchCase)
            {
                commandLine = commandLine.ToUpper();
                theSwitch = theSwitch.ToUpper();
            }

            int position = commandLine.IndexOf(theSwitch);

            if (position == -1)
                return string.Empty;

            // The value is cut from the unchanged command line, so it keeps its original case;
            // e.g. "app.exe /out:C:\Temp /v" with switch "out" yields "C:\Temp".
            string sLastString = Environment.CommandLine.Substring(position + theSwitch.Length);

            string[] arrayTrimmedStrings = sLastString.Split('/');
            if (arrayTrimmedStrings.Length > 0)
                return arrayTrimmedStrings[0].Trim();

            return string.Empty;
        }

        #endregion

        #region Properties

        public string SwitchPrefix
        {
            get { return "/"; }
        }

        public string SwitchSuffix
        {
            get { return ":"; }
        }

        #endregion
    }
}
