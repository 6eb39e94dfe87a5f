/*
 * Immutable validation entry pairing a severity level with a description. Only code in this
 * assembly can create one, and the description must be non-null.
 */
namespace CalraVia.IRSplit.Core.Validators
{
    using Common.Diagnostics;
    public class Error
    {
        private readonly eErrorLevel m_level;
        private readonly string m_desc;

        internal Error(eErrorLevel level, string desc)
        {
            Check.ValidateNotNullPrecondition(desc);

            m_level = level;
            m_desc = desc;
        }

        public eErrorLevel Level
        {
            get { return m_level; }
        }

        public string Description
        {
            get { return m_desc; }
        }
    }
}
