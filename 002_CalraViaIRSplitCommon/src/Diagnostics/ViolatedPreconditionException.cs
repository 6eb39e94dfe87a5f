/*
 * Exception for a broken pre-condition; its message always begins "Violated Pre-Condition" and it
 * never carries an inner exception.
 */
namespace CalraVia.IRSplit.Common.Diagnostics
{
    public class ViolatedPreconditionException : DiagnosticException
    {
        #region implementation

        private const string K_DEFAULT_MSG = "Violated Pre-Condition";

        #endregion implementation



        #region public

        public ViolatedPreconditionException()
            : base(K_DEFAULT_MSG, null)
        {
        }

        /// <summary>
        /// A given text follows a colon, so "x" gives "Violated Pre-Condition: x".
        /// </summary>
        public ViolatedPreconditionException(string strMsg)
            : base(K_DEFAULT_MSG + ": " + strMsg, null)
        {
        }

        #endregion public
    }
}
