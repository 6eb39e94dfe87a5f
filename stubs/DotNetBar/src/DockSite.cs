// Stand-in for DevComponents DotNetBar (commercial suite, not available): a dock site lays its bars
// out by its DocumentDockContainer tree. Hidden bars give their room to the others; the gaps
// between neighbours can be dragged to resize them.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class DockSite : Control
    {
        #region Fields

        internal const Int32 k_splitterSize = 3;

        private readonly List<_Splitter> m_splitters = new List<_Splitter>();
        private DocumentDockContainer m_documentDockContainer;
        private _Splitter m_dragSplitter;
        private Point m_dragStart;

        #endregion

        #region Properties

        public DocumentDockContainer DocumentDockContainer
        {
            get { return m_documentDockContainer; }
            set { m_documentDockContainer = value; PerformLayout(); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Lays the bars out again, after their visibility or sizes changed.
        /// </summary>
        public void RecalcLayout()
        {
            PerformLayout();
            Invalidate();
        }

        #endregion

        #region Internal Methods

        internal void _AddSplitter(Rectangle bounds, DocumentDockContainer container, DocumentBaseContainer first, DocumentBaseContainer second, Double pixelsPerUnit)
        {
            m_splitters.Add(new _Splitter { Bounds = bounds, Container = container, First = first, Second = second, PixelsPerUnit = pixelsPerUnit });
        }

        #endregion

        #region Overrides

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            m_splitters.Clear();
            if (m_documentDockContainer != null)
            {
                m_documentDockContainer._Layout(this, ClientRectangle);
            }
        }

        /// <summary>
        /// Only the gaps between bars can be dragged here, to resize them. Unlike the library, bars
        /// cannot be undocked, floated or moved to another site.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            m_dragSplitter = _FindSplitter(e.Location);
            m_dragStart = e.Location;
            Capture = (m_dragSplitter != null);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            _Splitter splitter = m_dragSplitter ?? _FindSplitter(e.Location);
            if (splitter == null)
            {
                Cursor = Cursors.Default;
                return;
            }
            Boolean horizontal = (splitter.Container.Orientation == eOrientation.Horizontal);
            Cursor = horizontal ? Cursors.VSplit : Cursors.HSplit;

            if (m_dragSplitter != null)
            {
                Int32 delta = horizontal ? e.X - m_dragStart.X : e.Y - m_dragStart.Y;
                if (delta != 0 && splitter.PixelsPerUnit > 0)
                {
                    Double units = delta / splitter.PixelsPerUnit;
                    Double firstSize = splitter.First._GetSize(horizontal) + units;
                    Double secondSize = splitter.Second._GetSize(horizontal) - units;
                    Double minimum = 20 / splitter.PixelsPerUnit;
                    if (firstSize >= minimum && secondSize >= minimum)
                    {
                        splitter.First._Resize(horizontal, units);
                        splitter.Second._Resize(horizontal, -units);
                        m_dragStart = e.Location;
                        PerformLayout();
                        m_dragSplitter = _FindSplitter(e.Location) ?? m_dragSplitter;
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_dragSplitter = null;
            Capture = false;
        }

        #endregion

        #region Private Methods

        private _Splitter _FindSplitter(Point point)
        {
            foreach (_Splitter splitter in m_splitters)
            {
                if (splitter.Bounds.Contains(point))
                {
                    return splitter;
                }
            }
            return null;
        }

        #endregion

        #region Nested Types

        private class _Splitter
        {
            internal Rectangle Bounds;
            internal DocumentDockContainer Container;
            internal DocumentBaseContainer First;
            internal DocumentBaseContainer Second;
            internal Double PixelsPerUnit;
        }

        #endregion
    }
}
