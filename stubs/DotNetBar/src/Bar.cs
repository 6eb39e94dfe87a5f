// Stand-in for DevComponents DotNetBar (commercial suite, not available): a bar is a menu bar, a
// toolbar or a status bar drawn by a Windows Forms ToolStrip, or a dock bar whose
// DockContainerItem control fills it. The ToolStrip is added only when the bar gets an item it
// draws, so a dock bar's first child stays the panel the code adds.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class Bar : Control, ISupportInitialize
    {
        #region Fields

        private readonly SubItemsCollection m_items;
        private readonly ColorScheme m_colorScheme = new ColorScheme();
        private ToolStrip m_strip;
        private Int32 m_initCount;
        private Boolean m_visibleSet = true;
        private Boolean m_menuBar;
        private eBarType m_barType = eBarType.Toolbar;
        private eGrabHandleStyle m_grabHandleStyle = eGrabHandleStyle.None;

        #endregion

        #region Events

        /// <summary>
        /// Raised before a drop-down of one of the bar's items opens.
        /// </summary>
        public event EventHandler PopupShowing;

        #endregion

        #region Constructors

        public Bar()
        {
            m_items = new SubItemsCollection(this);
        }

        #endregion

        #region Properties

        public SubItemsCollection Items
        {
            get { return m_items; }
        }

        public ColorScheme ColorScheme
        {
            get { return m_colorScheme; }
        }

        /// <summary>
        /// The bar is the menu bar of its form.
        /// </summary>
        public Boolean MenuBar
        {
            get { return m_menuBar; }
            set { m_menuBar = value; _RebuildStrip(); }
        }

        public eBarType BarType
        {
            get { return m_barType; }
            set { m_barType = value; _RebuildStrip(); }
        }

        public eGrabHandleStyle GrabHandleStyle
        {
            get { return m_grabHandleStyle; }
            set { m_grabHandleStyle = value; _RebuildStrip(); }
        }

        public Boolean Stretch { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public Boolean AlwaysDisplayDockTab { get; set; }
        public Boolean CanCustomize { get; set; }
        public Boolean CanDockBottom { get; set; }
        public Boolean CanDockDocument { get; set; }
        public Boolean CanDockLeft { get; set; }
        public Boolean CanDockRight { get; set; }
        public Boolean CanDockTab { get; set; }
        public Boolean CanDockTop { get; set; }
        public Boolean CanHide { get; set; }
        public Boolean CanUndock { get; set; }
        public eTabStripAlignment DockTabAlignment { get; set; }
        public eLayoutType LayoutType { get; set; }
        public Boolean TabNavigation { get; set; }

        /// <summary>
        /// The visibility last given to the bar, also while its form is not shown.
        /// </summary>
        internal Boolean VisibleSet
        {
            get { return m_visibleSet; }
        }

        #endregion

        #region ISupportInitialize

        public void BeginInit()
        {
            ++m_initCount;
        }

        public void EndInit()
        {
            if (m_initCount > 0)
            {
                --m_initCount;
            }
            _RebuildStrip();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Shows the items again in the ToolStrip of the bar's kind.
        /// </summary>
        internal void _RebuildStrip()
        {
            if (m_initCount > 0)
            {
                return;
            }

            Boolean drawsItems = false;
            foreach (BaseItem item in m_items)
            {
                drawsItems |= !(item is DockContainerItem);
            }
            if (!drawsItems)
            {
                if (m_strip != null)
                {
                    m_strip.Items.Clear();
                }
                return;
            }

            eItemHost host = m_menuBar ? eItemHost.MenuBar : (m_barType == eBarType.StatusBar ? eItemHost.StatusBar : eItemHost.Toolbar);
            Type stripType = m_menuBar ? typeof(MenuStrip) : (m_barType == eBarType.StatusBar ? typeof(StatusStrip) : typeof(ToolStrip));
            if (m_strip == null || m_strip.GetType() != stripType)
            {
                if (m_strip != null)
                {
                    Controls.Remove(m_strip);
                    m_strip.Dispose();
                }
                m_strip = (ToolStrip)Activator.CreateInstance(stripType);
                m_strip.Dock = DockStyle.Top;
                m_strip.GripStyle = ToolStripGripStyle.Hidden;
                m_strip.Renderer = new _BarRenderer(this);
                Controls.Add(m_strip);
            }
            if (m_strip is StatusStrip)
            {
                ((StatusStrip)m_strip).SizingGrip = (m_grabHandleStyle == eGrabHandleStyle.ResizeHandle);
            }

            BaseItem._FillStrip(m_strip.Items, m_items, host);
            PerformLayout();
        }

        internal void _OnPopupShowing(BaseItem item)
        {
            EventHandler handler = PopupShowing;
            if (handler != null)
            {
                handler(item, EventArgs.Empty);
            }
        }

        #endregion

        #region Overrides

        protected override void SetVisibleCore(Boolean value)
        {
            m_visibleSet = value;
            base.SetVisibleCore(value);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            if (m_strip != null)
            {
                m_strip.Invalidate();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            if (m_strip != null && m_strip.Items.Count > 0)
            {
                // A docked toolbar is as high as its strip.
                Int32 height = m_strip.Height;
                if (Dock != DockStyle.Fill && Dock != DockStyle.Left && Dock != DockStyle.Right && Height != height)
                {
                    Height = height;
                }
            }

            foreach (BaseItem item in m_items)
            {
                DockContainerItem dockItem = item as DockContainerItem;
                if (dockItem != null && dockItem.Control != null && dockItem.Control.Parent == this)
                {
                    Rectangle bounds = ClientRectangle;
                    bounds.Inflate(-3, -3);
                    dockItem.Control.Bounds = bounds;
                }
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Draws the strip's background with the bar's colour scheme when one is given, else in
        /// the bar's back colour.
        /// </summary>
        private class _BarRenderer : ToolStripProfessionalRenderer
        {
            private readonly Bar m_bar;

            internal _BarRenderer(Bar bar)
            {
                m_bar = bar;
            }

            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                ColorScheme scheme = m_bar.ColorScheme;
                if (e.AffectedBounds.Width <= 0 || e.AffectedBounds.Height <= 0)
                {
                    return;
                }
                if (scheme.BarBackground.IsEmpty)
                {
                    using (Brush brush = new SolidBrush(m_bar.BackColor))
                    {
                        e.Graphics.FillRectangle(brush, e.AffectedBounds);
                    }
                    return;
                }
                Color color2 = scheme.BarBackground2.IsEmpty ? scheme.BarBackground : scheme.BarBackground2;
                using (Brush brush = new LinearGradientBrush(e.AffectedBounds, scheme.BarBackground, color2, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, e.AffectedBounds);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// The colours of a bar; empty colours keep the standard look.
    /// </summary>
    public class ColorScheme
    {
        public Color BarBackground { get; set; }
        public Color BarBackground2 { get; set; }
    }
}
