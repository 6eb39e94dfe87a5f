// Stand-in for DevComponents DotNetBar (commercial suite, not available): the panel that holds the
// content of a dock bar, with a single-line border when its style asks for one.

using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Unlike DotNetBar, which paints the panel from its Style and colour scheme, this stub draws
    /// only a one-pixel ControlDark border for SingleLine and ignores every other style setting.
    /// </summary>
    public class PanelDockContainer : Panel
    {
        private readonly ItemStyle m_style = new ItemStyle();

        public PanelDockContainer()
        {
            Padding = new Padding(1);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public ItemStyle Style
        {
            get { return m_style; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_style.Border == eBorderType.SingleLine && Width > 0 && Height > 0)
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }
        }
    }

    public class ItemStyle
    {
        private readonly ColorEx m_backColor1 = new ColorEx();
        private readonly ColorEx m_backColor2 = new ColorEx();
        private readonly ColorEx m_borderColor = new ColorEx();
        private readonly ColorEx m_foreColor = new ColorEx();

        public StringAlignment Alignment { get; set; }
        public eBorderType Border { get; set; }
        public Int32 GradientAngle { get; set; }
        public ColorEx BackColor1 { get { return m_backColor1; } }
        public ColorEx BackColor2 { get { return m_backColor2; } }
        public ColorEx BorderColor { get { return m_borderColor; } }
        public ColorEx ForeColor { get { return m_foreColor; } }
    }

    public class ColorEx
    {
        public eColorSchemePart ColorSchemePart { get; set; }
    }
}
