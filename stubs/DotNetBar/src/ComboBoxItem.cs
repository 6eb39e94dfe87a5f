// Stand-in for DevComponents DotNetBar (commercial suite, not available): a drop-down list of a
// toolbar, kept in one ToolStripComboBox so its entries and selection survive a rebuild of the bar.

using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ComboBoxItem : BaseItem
    {
        private readonly ToolStripComboBox m_comboBox = new ToolStripComboBox();

        public event EventHandler SelectedIndexChanged;

        public ComboBoxItem()
        {
            m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_comboBox.SelectedIndexChanged += _Handle_ComboBox_SelectedIndexChanged;
        }

        public ComboBox.ObjectCollection Items
        {
            get { return m_comboBox.Items; }
        }

        public Int32 SelectedIndex
        {
            get { return m_comboBox.SelectedIndex; }
            set { m_comboBox.SelectedIndex = value; }
        }

        public Object SelectedItem
        {
            get { return m_comboBox.SelectedItem; }
            set { m_comboBox.SelectedItem = value; }
        }

        public Int32 DropDownHeight
        {
            get { return m_comboBox.DropDownHeight; }
            set { m_comboBox.DropDownHeight = value; }
        }

        internal override ToolStripItem _CreateStripItem(eItemHost host)
        {
            _ApplyCommon(m_comboBox);
            return m_comboBox;
        }

        private void _Handle_ComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            EventHandler handler = SelectedIndexChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
