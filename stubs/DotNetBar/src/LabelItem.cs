// Stand-in for DevComponents DotNetBar (commercial suite, not available): a text and/or image
// label of a bar (status bar fields).

using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class LabelItem : BaseItem
    {
        private Image m_image;
        private Color m_foreColor = Color.Empty;
        private Font m_font;
        private StringAlignment m_textAlignment = StringAlignment.Near;

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; if (m_stripItem != null) m_stripItem.Image = value; }
        }

        public Color ForeColor
        {
            get { return m_foreColor; }
            set { m_foreColor = value; if (m_stripItem != null) m_stripItem.ForeColor = value; }
        }

        public Font Font
        {
            get { return m_font; }
            set { m_font = value; if (m_stripItem != null && value != null) m_stripItem.Font = value; }
        }

        public StringAlignment TextAlignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; if (m_stripItem != null) m_stripItem.TextAlign = _GetTextAlign(); }
        }

        internal override ToolStripItem _CreateStripItem(eItemHost host)
        {
            ToolStripLabel label = (host == eItemHost.StatusBar) ? new ToolStripStatusLabel() : new ToolStripLabel();

            label.Image = m_image;
            if (!m_foreColor.IsEmpty)
            {
                label.ForeColor = m_foreColor;
            }
            if (m_font != null)
            {
                label.Font = m_font;
            }
            label.TextAlign = _GetTextAlign();
            _ApplyCommon(label);
            return label;
        }

        private ContentAlignment _GetTextAlign()
        {
            switch (m_textAlignment)
            {
                case StringAlignment.Far:
                    return ContentAlignment.MiddleRight;
                case StringAlignment.Center:
                    return ContentAlignment.MiddleCenter;
                default:
                    return ContentAlignment.MiddleLeft;
            }
        }
    }
}
