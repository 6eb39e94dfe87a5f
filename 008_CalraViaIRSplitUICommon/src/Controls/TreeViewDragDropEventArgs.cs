namespace CalraVia.IRSplit.UI.Common.Controls
{
  using System;
  using System.Windows.Forms;

  /// <summary>
  /// Treeview drag drop event args class.
  /// </summary>
  public class TreeViewDragDropEventArgs : EventArgs
  {
    #region private attributes
    /// <summary>
    /// Node that was moved; after the drop it sits at its new position.
    /// </summary>
    private TreeNode m_oDragNode;
    /// <summary>
    /// Node under the pointer that served as the insertion reference, not the new parent.
    /// </summary>
    private TreeNode m_oDropNode;
    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="oDragNode">dragged node.</param>
    /// <param name="oDropNode">dropped node.</param>
    public TreeViewDragDropEventArgs( TreeNode oDragNode, TreeNode oDropNode )
    {
      m_oDragNode = oDragNode;
      m_oDropNode = oDropNode;
    }

    /// <summary>
    /// New tree node.
    /// </summary>
    public TreeNode DragNode
    {
      get { return m_oDragNode; }
    }

    /// <summary>
    /// Old tree node.
    /// </summary>
    public TreeNode DropNode
    {
      get { return m_oDropNode; }
    }
  }
}
