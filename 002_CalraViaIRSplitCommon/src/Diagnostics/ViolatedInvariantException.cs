/*
 * Exception for a broken invariant; its message always begins "Violated Invariant" and it never
 * carries an inner exception.
 */
namespace CalraVia.IRSplit.Common.Diagnostics
{
    public class ViolatedInvariantException : DiagnosticException
    {
        #region implementation

        private const string K_DEFAULT_MSG = "Violated Invariant";

        #endregion implementation



        #region public

        public ViolatedInvariantException()
            : base(K_DEFAULT_MSG, null)
        {
        }

        /// <summary>
        /// A given text follows a colon, so "x" gives "Violated Invariant: x".
        /// </summary>
        public ViolatedInvariantException(string strMsg)
            : base(K_DEFAULT_MSG + ": " + strMsg, null)
        {
        }

        #endregion public
    }
}
