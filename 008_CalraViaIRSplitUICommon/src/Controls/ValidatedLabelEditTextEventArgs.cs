using System;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Controls
{
    /// <summary>
    /// EventsArg for AfterValidedLabelEditText event of CalraViaNodeTreeView
    /// </summary>
    public class ValidatedLabelEditTextEventArgs : EventArgs
    {
        #region private fields

        private string m_strNewValue;
        private string m_strOldValue;
        private TreeNode m_oNode;

        #endregion

        #region public methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strNewValue"> New value</param>
        /// <param name="strOldValue" >Previous value</param>
        /// <param name="oNode"> Active node</param>
        public ValidatedLabelEditTextEventArgs(String strNewValue, String strOldValue, TreeNode oNode)
        {
            // A null node is rejected so that Node can never be null for handlers; the label
            // values themselves may be null and are not checked.
            if (oNode == null)
            {
                throw new InvalidOperationException("Violated Precondition");
            }
            // The old value is stored as given, so handlers can compare it with NewValue to detect
            // an unchanged label.
            m_strOldValue = strOldValue;
            m_strNewValue = strNewValue;
            m_oNode = oNode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the new value of the label
        /// </summary>
        public string NewValue
        {
            get { return m_strNewValue; }
            // NewValue is the only settable member, so a handler may replace the proposed label,
            // while OldValue and Node stay as constructed.
            set { m_strNewValue = value; }
        }

        /// <summary>
        /// Gets previous value
        /// </summary>
        public string OldValue
        {
            get { return m_strOldValue; }
        }

        /// <summary>
        /// Gets the modified node
        /// </summary>
        public TreeNode Node
        {
            get { return m_oNode; }
        }
        #endregion
    }
}
