// Stand-in for DevComponents DotNetBar (commercial suite, not available): the base of the items a
// Bar shows. Each item keeps its own state and, once its bar shows it, drives the Windows Forms
// ToolStripItem that draws it.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Where an item is shown: it decides which ToolStripItem draws it.
    /// </summary>
    internal enum eItemHost { Toolbar, MenuBar, StatusBar, Popup }

    public abstract class BaseItem : Component
    {
        #region Fields

        private String m_name = String.Empty;
        private String m_text = String.Empty;
        private Object m_tag;
        private Boolean m_enabled = true;
        private Boolean m_visible = true;
        private Boolean m_beginGroup;
        private Boolean m_stretch;
        private Int32 m_width;
        private eItemAlignment m_itemAlignment = eItemAlignment.Near;

        internal ToolStripItem m_stripItem;
        internal ToolStripSeparator m_separator;
        internal Object m_owner;

        #endregion

        #region Properties

        public String Name
        {
            get { return m_name; }
            set { m_name = value ?? String.Empty; if (m_stripItem != null) m_stripItem.Name = m_name; }
        }

        public String Text
        {
            get { return m_text; }
            set { m_text = value ?? String.Empty; if (m_stripItem != null) m_stripItem.Text = m_text; }
        }

        public Object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public Boolean Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; if (m_stripItem != null) m_stripItem.Enabled = value; }
        }

        public Boolean Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                if (m_stripItem != null) m_stripItem.Available = value;
                if (m_separator != null) m_separator.Available = value;
            }
        }

        /// <summary>
        /// A separator is drawn before the item.
        /// </summary>
        public Boolean BeginGroup
        {
            get { return m_beginGroup; }
            set { m_beginGroup = value; _RebuildOwner(); }
        }

        public eItemAlignment ItemAlignment
        {
            get { return m_itemAlignment; }
            set { m_itemAlignment = value; if (m_stripItem != null) _ApplyCommon(m_stripItem); }
        }

        /// <summary>
        /// The item takes the room its bar has left over (status bars).
        /// </summary>
        public Boolean Stretch
        {
            get { return m_stretch; }
            set { m_stretch = value; if (m_stripItem != null) _ApplyCommon(m_stripItem); }
        }

        /// <summary>
        /// Fixed width in pixels; 0 sizes the item to its content.
        /// </summary>
        public Int32 Width
        {
            get { return m_width; }
            set { m_width = value; if (m_stripItem != null) _ApplyCommon(m_stripItem); }
        }

        /// <summary>
        /// The bar that shows the item, through its parent items.
        /// </summary>
        public Bar ContainerBar
        {
            get
            {
                Object owner = m_owner;
                while (owner is BaseItem)
                {
                    owner = ((BaseItem)owner).m_owner;
                }
                return owner as Bar;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Creates the ToolStripItem that draws the item in the given host.
        /// </summary>
        internal abstract ToolStripItem _CreateStripItem(eItemHost host);

        internal void _ApplyCommon(ToolStripItem item)
        {
            item.Name = m_name;
            item.Text = m_text;
            item.Enabled = m_enabled;
            item.Available = m_visible;
            item.Alignment = (m_itemAlignment == eItemAlignment.Far) ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;

            ToolStripStatusLabel statusLabel = item as ToolStripStatusLabel;
            if (statusLabel != null && m_stretch)
            {
                statusLabel.Spring = true;
            }
            else if (m_width > 0)
            {
                item.AutoSize = false;
                item.Width = m_width;
            }
        }

        /// <summary>
        /// Shows the given items in a ToolStrip or drop-down, with a separator before each group.
        /// </summary>
        internal static void _FillStrip(ToolStripItemCollection target, Collection<BaseItem> items, eItemHost host)
        {
            target.Clear();
            foreach (BaseItem item in items)
            {
                ToolStripItem stripItem = item._CreateStripItem(host);
                if (stripItem == null)
                {
                    continue;
                }
                item.m_separator = null;
                if (item.BeginGroup && target.Count > 0)
                {
                    item.m_separator = new ToolStripSeparator();
                    item.m_separator.Available = item.Visible;
                    target.Add(item.m_separator);
                }
                item.m_stripItem = stripItem;
                target.Add(stripItem);
            }
        }

        /// <summary>
        /// Shows the item again after a change that needs another kind of ToolStripItem.
        /// </summary>
        internal void _RebuildOwner()
        {
            if (m_stripItem == null)
            {
                return;
            }
            if (m_owner is ButtonItem)
            {
                ((ButtonItem)m_owner)._FillDropDown();
            }
            else if (m_owner is Bar)
            {
                ((Bar)m_owner)._RebuildStrip();
            }
        }

        #endregion
    }

    /// <summary>
    /// The items of a bar or the sub-items of an item; any change shows the items again.
    /// </summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly Object m_owner;

        internal SubItemsCollection(Object owner)
        {
            m_owner = owner;
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
            {
                Items.Add(item);
                item.m_owner = m_owner;
            }
            _OnChanged();
        }

        protected override void InsertItem(Int32 index, BaseItem item)
        {
            base.InsertItem(index, item);
            item.m_owner = m_owner;
            _OnChanged();
        }

        protected override void SetItem(Int32 index, BaseItem item)
        {
            base.SetItem(index, item);
            item.m_owner = m_owner;
            _OnChanged();
        }

        protected override void RemoveItem(Int32 index)
        {
            this[index].m_owner = null;
            base.RemoveItem(index);
            _OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (BaseItem item in this)
            {
                item.m_owner = null;
            }
            base.ClearItems();
            _OnChanged();
        }

        private void _OnChanged()
        {
            if (m_owner is Bar)
            {
                ((Bar)m_owner)._RebuildStrip();
            }
            else if (m_owner is ButtonItem)
            {
                ((ButtonItem)m_owner)._OnSubItemsChanged();
            }
        }
    }
}
