// Stand-in for DevComponents DotNetBar (commercial suite, not available): the item of a dock bar
// whose Control fills the bar.

using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class DockContainerItem : BaseItem
    {
        private Control m_control;

        public Control Control
        {
            get { return m_control; }
            set
            {
                m_control = value;
                Bar bar = ContainerBar;
                if (bar != null)
                {
                    bar.PerformLayout();
                }
            }
        }

        /// <summary>
        /// Not drawn in a ToolStrip: the bar lays out its Control instead.
        /// </summary>
        internal override ToolStripItem _CreateStripItem(eItemHost host)
        {
            return null;
        }
    }
}
