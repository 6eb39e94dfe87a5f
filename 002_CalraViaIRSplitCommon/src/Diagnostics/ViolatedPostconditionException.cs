/*
 * Exception for a broken post-condition; its message always begins "Violated Post-Condition" and
 * it never carries an inner exception.
 */
namespace CalraVia.IRSplit.Common.Diagnostics
{
    public class ViolatedPostconditionException : DiagnosticException
    {
        #region implementation

        private const string K_DEFAULT_MSG = "Violated Post-Condition";

        #endregion implementation



        #region public

        public ViolatedPostconditionException()
            : base(K_DEFAULT_MSG, null)
        {
        }

        /// <summary>
        /// A given text follows a colon, so "x" gives "Violated Post-Condition: x".
        /// </summary>
        public ViolatedPostconditionException(string strMsg)
            : base(K_DEFAULT_MSG + ": " + strMsg, null)
        {
        }

        #endregion public
    }
}
