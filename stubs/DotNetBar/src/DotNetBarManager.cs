// Stand-in for DevComponents DotNetBar (commercial suite, not available): the manager knows the
// dock sites of a form or user control and saves / restores the size and visibility of their bars
// in an XML file. The licence key of the original suite is ignored.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace DevComponents.DotNetBar
{
    public class DotNetBarManager : Component
    {
        public delegate void PopupOpenEventHandler(Object sender, PopupOpenEventArgs e);

        private readonly List<eShortcut> m_autoDispatchShortcuts = new List<eShortcut>();

        public DotNetBarManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #region Properties

        public List<eShortcut> AutoDispatchShortcuts
        {
            get { return m_autoDispatchShortcuts; }
        }

        public DockSite BottomDockSite { get; set; }
        public DockSite FillDockSite { get; set; }
        public DockSite LeftDockSite { get; set; }
        public DockSite RightDockSite { get; set; }
        public DockSite TopDockSite { get; set; }
        public DockSite ToolbarBottomDockSite { get; set; }
        public DockSite ToolbarLeftDockSite { get; set; }
        public DockSite ToolbarRightDockSite { get; set; }
        public DockSite ToolbarTopDockSite { get; set; }
        public String DefinitionName { get; set; }
        public String LicenseKey { get; set; }
        public Boolean EnableFullSizeDock { get; set; }
        public Form ParentForm { get; set; }
        public UserControl ParentUserControl { get; set; }
        /// <summary>
        /// This stub only stores the style; no bar or dock site reads it, so every bar looks the
        /// same whichever value is set. In DotNetBar, the manager's Style sets the visual style of
        /// the bars it manages.
        /// </summary>
        public eDotNetBarStyle Style { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the size and visibility of every docked bar to the file.
        /// </summary>
        public void SaveLayout(String fileName)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("dotnetbarlayout");
            document.AppendChild(root);

            foreach (DocumentBarContainer barContainer in _GetBarContainers())
            {
                XmlElement element = document.CreateElement("bar");
                element.SetAttribute("name", barContainer.Bar.Name);
                element.SetAttribute("visible", barContainer.Bar.VisibleSet ? "true" : "false");
                element.SetAttribute("width", barContainer.Width.ToString("R", CultureInfo.InvariantCulture));
                element.SetAttribute("height", barContainer.Height.ToString("R", CultureInfo.InvariantCulture));
                root.AppendChild(element);
            }
            document.Save(fileName);
        }

        /// <summary>
        /// Gives the bars named in the file the sizes and visibility written there.
        /// </summary>
        public void LoadLayout(String fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);

            Dictionary<String, DocumentBarContainer> barContainers = new Dictionary<String, DocumentBarContainer>();
            foreach (DocumentBarContainer barContainer in _GetBarContainers())
            {
                barContainers[barContainer.Bar.Name] = barContainer;
            }

            foreach (XmlElement element in document.DocumentElement.SelectNodes("bar"))
            {
                DocumentBarContainer barContainer;
                if (!barContainers.TryGetValue(element.GetAttribute("name"), out barContainer))
                {
                    continue;
                }
                barContainer.Width = Double.Parse(element.GetAttribute("width"), CultureInfo.InvariantCulture);
                barContainer.Height = Double.Parse(element.GetAttribute("height"), CultureInfo.InvariantCulture);
                barContainer.Bar.Visible = (element.GetAttribute("visible") == "true");
            }

            foreach (DockSite site in _GetDockSites())
            {
                site.RecalcLayout();
            }
        }

        #endregion

        #region Private Methods

        private List<DockSite> _GetDockSites()
        {
            List<DockSite> sites = new List<DockSite>();
            foreach (DockSite site in new[] { FillDockSite, LeftDockSite, RightDockSite, TopDockSite, BottomDockSite,
                                              ToolbarLeftDockSite, ToolbarRightDockSite, ToolbarTopDockSite, ToolbarBottomDockSite })
            {
                if (site != null)
                {
                    sites.Add(site);
                }
            }
            return sites;
        }

        private List<DocumentBarContainer> _GetBarContainers()
        {
            List<DocumentBarContainer> bars = new List<DocumentBarContainer>();
            foreach (DockSite site in _GetDockSites())
            {
                if (site.DocumentDockContainer != null)
                {
                    site.DocumentDockContainer._CollectBars(bars);
                }
            }
            return bars;
        }

        #endregion
    }

    public class PopupOpenEventArgs : EventArgs
    {
    }
}
