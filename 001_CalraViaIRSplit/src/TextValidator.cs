/*
 * Validate clears the valid flag and message, then calls the subclass's _DoValidate. Input
 * therefore fails unless _DoValidate sets m_isValid to true itself, and no result from an earlier
 * call carries over.
 */
using CalraVia.IRSplit.UI.Common.Tools;

namespace CalraVia.IRSplit
{
    internal abstract class TextValidator : ITextValidator
    {
        protected bool m_isValid;
        protected string m_invalidMessage;

        #region ITextValidator Members

        protected abstract void _DoValidate(string text);
        
        public void Validate(string text)
        {
            m_isValid = false;
            m_invalidMessage = string.Empty;

            _DoValidate(text);
        }

        public bool IsValid
        {
            get { return m_isValid; }
        }

        public string InvalidMessage
        {
            get { return m_invalidMessage; }
        }

        #endregion
    }
}
