/*
 * Pairs a target object with two flags fixed at construction: whether the target itself is
 * localizable and whether its children are, exposed through read-only properties.
 */
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
    public class LocalizationInfo
    {
        #region Private Fields

        private readonly object m_target;
        private readonly bool m_isLocalizable;
        /// <summary>
        /// Independent of the target's own flag, so a target can be marked non-localizable while
        /// its children still are, or the reverse.
        /// </summary>
        private readonly bool m_areChildrenLocalizable;

        #endregion

        #region Create & Destroy

        public LocalizationInfo(object target, bool isLocalizable, bool areChildrenLocalizable)
        {
            // The target is checked before any field is assigned.
            Check.ValidateNotNullPrecondition(target);
            m_target = target;
            m_areChildrenLocalizable = areChildrenLocalizable;
            m_isLocalizable = isLocalizable;
        }

        #endregion

        #region Public Members

        public object Target
        {
            get { return m_target; }
        }

        public bool IsLocalizable
        {
            get { return m_isLocalizable; }
        }

        public bool AreChildrenLocalizable
        {
            get { return m_areChildrenLocalizable; }
        }

        #endregion
    }
}
