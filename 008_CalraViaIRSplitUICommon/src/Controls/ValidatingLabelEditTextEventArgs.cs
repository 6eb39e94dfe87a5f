using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Controls
{
  /// <summary>
  /// Validating Label edit text event args class.
  /// </summary>
  public class ValidatingLabelEditTextEventArgs : CancelEventArgs
  {
    #region private attributes

    private String m_strNewValue;
    private TreeNode m_oNode;

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="strNewValue">new value.</param>
    /// <param name="oNode">validated node.</param>
    public ValidatingLabelEditTextEventArgs( String strNewValue, TreeNode oNode )
    {
      // A null node fails immediately, so handlers can always rely on Node.
      if( oNode == null )
      {
        throw new InvalidOperationException( "Violated Precondition" );
      }

      m_strNewValue = strNewValue;
      m_oNode = oNode;
    }

    /// <summary>
    /// New value.
    /// </summary>
    public String NewValue
    {
      get { return m_strNewValue; }
      // Writable so a handler can adjust the text that gets applied when it does not cancel.
      set { m_strNewValue = value; }
    }

    /// <summary>
    /// validated node.
    /// </summary>
    public TreeNode Node
    {
      get { return m_oNode; }
    }
  }
}
