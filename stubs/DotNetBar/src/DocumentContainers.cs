// Stand-in for DevComponents DotNetBar (commercial suite, not available): the tree that tells a
// dock site where its bars go. A container puts its visible children side by side (Horizontal) or
// one under the other (Vertical), sharing its room in proportion to their sizes.

using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public abstract class DocumentBaseContainer
    {
        internal abstract Boolean _IsVisible { get; }

        /// <summary>
        /// The size along the given direction (true: width).
        /// </summary>
        internal abstract Double _GetSize(Boolean width);

        internal abstract void _Resize(Boolean width, Double delta);

        internal abstract void _Layout(DockSite site, Rectangle bounds);

        internal abstract void _CollectBars(List<DocumentBarContainer> bars);
    }

    public class DocumentBarContainer : DocumentBaseContainer
    {
        private readonly Bar m_bar;

        public DocumentBarContainer(Bar bar, Int32 width, Int32 height)
        {
            m_bar = bar;
            Width = width;
            Height = height;
        }

        public Bar Bar
        {
            get { return m_bar; }
        }

        internal Double Width { get; set; }
        internal Double Height { get; set; }

        internal override Boolean _IsVisible
        {
            get { return m_bar != null && m_bar.VisibleSet; }
        }

        internal override Double _GetSize(Boolean width)
        {
            return width ? Width : Height;
        }

        internal override void _Resize(Boolean width, Double delta)
        {
            if (width)
            {
                Width += delta;
            }
            else
            {
                Height += delta;
            }
        }

        internal override void _Layout(DockSite site, Rectangle bounds)
        {
            m_bar.Bounds = bounds;
        }

        internal override void _CollectBars(List<DocumentBarContainer> bars)
        {
            bars.Add(this);
        }
    }

    public class DocumentDockContainer : DocumentBaseContainer
    {
        private readonly List<DocumentBaseContainer> m_documents = new List<DocumentBaseContainer>();
        private readonly eOrientation m_orientation;

        public DocumentDockContainer()
            : this(new DocumentBaseContainer[0], eOrientation.Horizontal)
        {
        }

        public DocumentDockContainer(DocumentBaseContainer[] documents, eOrientation orientation)
        {
            m_documents.AddRange(documents);
            m_orientation = orientation;
        }

        public eOrientation Orientation
        {
            get { return m_orientation; }
        }

        public List<DocumentBaseContainer> Documents
        {
            get { return m_documents; }
        }

        internal override Boolean _IsVisible
        {
            get { return _GetVisible().Count > 0; }
        }

        internal override Double _GetSize(Boolean width)
        {
            // Along the orientation the sizes add up, across it the largest counts. Hidden
            // documents count too: their room goes to their visible neighbours in this container.
            Boolean alongAxis = (width == (m_orientation == eOrientation.Horizontal));
            Double size = 0;
            foreach (DocumentBaseContainer document in m_documents)
            {
                Double documentSize = document._GetSize(width);
                size = alongAxis ? size + documentSize : Math.Max(size, documentSize);
            }
            return size;
        }

        internal override void _Resize(Boolean width, Double delta)
        {
            Boolean alongAxis = (width == (m_orientation == eOrientation.Horizontal));
            Double total = _GetSize(width);
            foreach (DocumentBaseContainer document in m_documents)
            {
                Double share = (alongAxis && total > 0) ? delta * document._GetSize(width) / total : delta;
                document._Resize(width, share);
            }
        }

        internal override void _Layout(DockSite site, Rectangle bounds)
        {
            List<DocumentBaseContainer> visible = _GetVisible();
            if (visible.Count == 0)
            {
                return;
            }

            Boolean horizontal = (m_orientation == eOrientation.Horizontal);
            Int32 room = (horizontal ? bounds.Width : bounds.Height) - DockSite.k_splitterSize * (visible.Count - 1);
            Double units = 0;
            foreach (DocumentBaseContainer document in visible)
            {
                units += document._GetSize(horizontal);
            }
            Double pixelsPerUnit = (units > 0) ? Math.Max(room, 0) / units : 0;
            Int32 position = horizontal ? bounds.Left : bounds.Top;
            Int32 end = horizontal ? bounds.Right : bounds.Bottom;

            for (Int32 i = 0; i < visible.Count; ++i)
            {
                Boolean last = (i == visible.Count - 1);
                Int32 length = last ? end - position : (Int32)Math.Round(visible[i]._GetSize(horizontal) * pixelsPerUnit);
                length = Math.Max(length, 0);
                Rectangle documentBounds = horizontal
                    ? new Rectangle(position, bounds.Top, length, bounds.Height)
                    : new Rectangle(bounds.Left, position, bounds.Width, length);
                visible[i]._Layout(site, documentBounds);
                position += length;

                if (!last)
                {
                    Rectangle splitter = horizontal
                        ? new Rectangle(position, bounds.Top, DockSite.k_splitterSize, bounds.Height)
                        : new Rectangle(bounds.Left, position, bounds.Width, DockSite.k_splitterSize);
                    site._AddSplitter(splitter, this, visible[i], visible[i + 1], pixelsPerUnit);
                    position += DockSite.k_splitterSize;
                }
            }
        }

        internal override void _CollectBars(List<DocumentBarContainer> bars)
        {
            foreach (DocumentBaseContainer document in m_documents)
            {
                document._CollectBars(bars);
            }
        }

        private List<DocumentBaseContainer> _GetVisible()
        {
            return m_documents.FindAll(d => d._IsVisible);
        }
    }
}
