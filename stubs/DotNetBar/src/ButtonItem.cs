// Stand-in for DevComponents DotNetBar (commercial suite, not available): a button of a toolbar or
// an entry of a menu, with drop-down sub-items.

using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonItem : BaseItem
    {
        #region Fields

        private readonly SubItemsCollection m_subItems;
        private Image m_image;
        private Int32 m_imagePaddingHorizontal;
        private Boolean m_checked;

        #endregion

        #region Events

        public event EventHandler Click;

        /// <summary>
        /// Raised when the drop-down of the sub-items opens.
        /// </summary>
        public event DotNetBarManager.PopupOpenEventHandler PopupOpen;

        #endregion

        #region Constructors

        public ButtonItem()
        {
            m_subItems = new SubItemsCollection(this);
        }

        public ButtonItem(String name, String text)
            : this()
        {
            Name = name;
            Text = text;
        }

        #endregion

        #region Properties

        public SubItemsCollection SubItems
        {
            get { return m_subItems; }
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; if (m_stripItem != null) m_stripItem.Image = value; }
        }

        /// <summary>
        /// This stub only stores the value; the created strip item never uses it. In DotNetBar, the
        /// value widens the horizontal space around the button's image.
        /// </summary>
        public Int32 ImagePaddingHorizontal
        {
            get { return m_imagePaddingHorizontal; }
            set { m_imagePaddingHorizontal = value; }
        }

        public Boolean Checked
        {
            get { return m_checked; }
            set
            {
                m_checked = value;
                if (m_stripItem is ToolStripMenuItem)
                {
                    ((ToolStripMenuItem)m_stripItem).Checked = value;
                }
                else if (m_stripItem is ToolStripButton)
                {
                    ((ToolStripButton)m_stripItem).Checked = value;
                }
            }
        }

        #endregion

        #region Internal Methods

        internal override ToolStripItem _CreateStripItem(eItemHost host)
        {
            ToolStripItem item;

            if (host == eItemHost.MenuBar || host == eItemHost.Popup)
            {
                item = new ToolStripMenuItem { Checked = m_checked };
            }
            else if (m_subItems.Count > 0)
            {
                item = new ToolStripDropDownButton();
            }
            else
            {
                item = new ToolStripButton { Checked = m_checked };
            }

            if (host != eItemHost.Popup && host != eItemHost.MenuBar)
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                item.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            item.Image = m_image;
            _ApplyCommon(item);
            item.Click += _Handle_StripItem_Click;

            ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
            if (dropDownItem != null)
            {
                m_stripItem = item;
                _FillDropDown();
                dropDownItem.DropDownOpening += _Handle_DropDownOpening;
            }
            return item;
        }

        /// <summary>
        /// Shows the sub-items in the drop-down of the item.
        /// </summary>
        internal void _FillDropDown()
        {
            ToolStripDropDownItem dropDownItem = m_stripItem as ToolStripDropDownItem;
            if (dropDownItem != null)
            {
                _FillStrip(dropDownItem.DropDownItems, m_subItems, eItemHost.Popup);
            }
        }

        internal void _OnSubItemsChanged()
        {
            if (m_stripItem is ToolStripDropDownItem)
            {
                _FillDropDown();
            }
            else
            {
                // A toolbar button that gets sub-items becomes a drop-down button.
                _RebuildOwner();
            }
        }

        #endregion

        #region Event Handlers

        private void _Handle_StripItem_Click(Object sender, EventArgs e)
        {
            EventHandler handler = Click;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void _Handle_DropDownOpening(Object sender, EventArgs e)
        {
            Bar bar = ContainerBar;
            if (bar != null)
            {
                bar._OnPopupShowing(this);
            }
            DotNetBarManager.PopupOpenEventHandler handler = PopupOpen;
            if (handler != null)
            {
                handler(this, new PopupOpenEventArgs());
            }
        }

        #endregion
    }
}
