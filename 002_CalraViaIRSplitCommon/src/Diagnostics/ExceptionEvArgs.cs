/*
 * Event arguments that carry one exception to handlers; the constructor rejects null, so Exception
 * is never null when read.
 */
using System;


namespace CalraVia.IRSplit.Common.Diagnostics
{
    public class ExceptionEvArgs : EventArgs
    {
        private readonly Exception m_oException;

        #region public ExceptionEvArgs

        public ExceptionEvArgs(Exception oException)
        {
            Check.ValidateNotNullPrecondition(oException);
            m_oException = oException;
        }

        #endregion public ExceptionEvArgs

        #region public Exception

        public Exception Exception
        {
            get { return m_oException; }
        }

        #endregion public Exception
    }
}
