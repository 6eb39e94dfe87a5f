using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Controls
{
    /// <summary>
    /// Class that implements the Rules for drag and drop logic
    /// </summary>
    public interface IDragDropBehaviour
    {
        #region Methods

        /// <summary>
        /// If the argument node can be dragged
        /// </summary>
        /// <param name="oDragNode"> tree node</param>
        /// <returns> If the argument node can be dragged</returns>
        bool CanDrag(TreeNode oDragNode);

        /// <summary>
        /// If the argument nodes can be dropped
        /// </summary>
        /// <param name="oDragNode"> tree node</param>
        /// <param name="oDropNode">tree node</param>
        /// <returns>If the arguments nodes can be dropped</returns>
        bool CanDrop(TreeNode oDragNode, TreeNode oDropNode);

        #endregion
    }
}
