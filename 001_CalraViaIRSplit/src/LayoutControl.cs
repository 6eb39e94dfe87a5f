/*
 * Hosts up to five child controls in DotNetBar dock bars inside one fill dock site: a left column
 * with the north-west bar above the west bar, a right column with the north-east bar above the
 * east bar, and a south bar below both. Callers place a control with LoadControl and show or hide
 * a bar with the *HostVisible properties. They can save the arrangement with SaveLayout and
 * restore it with LoadLayout, both using layout.xml. Each site goes through _GetBar, which swaps
 * the east-side and west-side bars under a right-to-left UI culture.
 */
#region Using Directives

using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.UI.Common.Controls;

using DevComponents.DotNetBar;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace CalraVia.IRSplit
{
  /// <summary>
  /// Il controllo a layout variabile che mostra le varie finestre.
  /// </summary>
  public class LayoutControl : UserControl
  {
    #region        Constants

    /// <summary>
    /// I possibili siti di visualizzazione.
    /// </summary>
    public enum eSite
    {
      /// <summary>
      /// Il sito del nordovest.
      /// </summary>
      NorthWest,
      
      /// <summary>
      /// Il sito del nordest.
      /// </summary>
      NorthEast,
      
      /// <summary>
      /// Il sito dell'est.
      /// </summary>
      East,
      
      /// <summary>
      /// Il sito dell'ovest.
      /// </summary>
      West,
      
      /// <summary>
      /// Il sito del sud.
      /// </summary>
      South
    }

    /// <summary>
    /// Il filename dell'XML del layout.
    /// </summary>
    private const string k_layoutFileName = "layout.xml";

    #endregion

    #region        Fields

    /// <summary>
    /// Owns dotNetBarManager1, so disposing it in Dispose also releases the manager.
    /// </summary>
    private IContainer components;
    private DotNetBarManager dotNetBarManager1;
    /// <summary>
    /// The edge and toolbar sites are sized to zero; only dockSite9, the fill site, holds the five
    /// bars.
    /// </summary>
    private DockSite dockSite4;
    private DockSite dockSite1;
    private DockSite dockSite2;
    private DockSite dockSite3;
    private DockSite dockSite5;
    private DockSite dockSite6;
    private DockSite dockSite7;
    private DockSite dockSite8;
    private DockSite dockSite9;
    /// <summary>
    /// Each bar holds a single PanelDockContainer as its first child control, which LoadControl
    /// uses as the holder for the hosted control.
    /// </summary>
    private Bar barNorthWest;
    private PanelDockContainer panelDockContainer1;
    private DockContainerItem dockContainerItem1;
    private Bar barSouth;
    private PanelDockContainer panelDockContainer4;
    private DockContainerItem dockContainerItem4;
    private Bar barNorthEast;
    private PanelDockContainer panelDockContainer3;
    private DockContainerItem dockContainerItem3;
    private Bar barEast;
    private PanelDockContainer panelDockContainer5;
    private DockContainerItem dockContainerItem5;
    private Bar barWest;
    private PanelDockContainer panelDockContainer2;
    private DockContainerItem dockContainerItem2;

    #endregion

    #region	Public Methods

    /// <summary>
    /// Carica il layout.
    /// </summary>
    public void LoadLayout()
    {
      String filePath = _GetLayoutFilePath();

      // With no saved file, the arrangement built in InitializeComponent stays unchanged.
      if(File.Exists(filePath))
      {
        dotNetBarManager1.LoadLayout(filePath);
      }

      // Applied after the file is read, on every call with or without a file, so no bar is forced
      // to show its dock tab.
      barNorthEast.AlwaysDisplayDockTab = false;
      barNorthWest.AlwaysDisplayDockTab = false;
      barEast.AlwaysDisplayDockTab = false;
      barWest.AlwaysDisplayDockTab = false;
      barSouth.AlwaysDisplayDockTab = false;
      // Recalculates the fill site so the restored sizes and tab settings take effect.
      dockSite9.RecalcLayout();
    }

    /// <summary>
    /// Salva il layout.
    /// </summary>
    public void SaveLayout()
    {
      String filePath = _GetLayoutFilePath();

      // Uses the same path as LoadLayout, so saving and then loading restores this arrangement.
      dotNetBarManager1.SaveLayout(filePath);
    }

    /// <summary>
    /// Carica il controllo specificato al sito specificato.
    /// </summary>
    /// <param name="control">Il controllo da caricare.</param>
    /// <param name="site">Il sito.</param>
    public void LoadControl(Control control, eSite site)
    {
      Bar bar = _GetBar(site);
      // This is the PanelDockContainer added in InitializeComponent; a bar with no child would
      // throw here.
      Control holder = bar.Controls[0];
      
      // Removes any previously hosted control without disposing it. Passing null therefore just
      // empties the site.
      holder.Controls.Clear();

      if(null != control)
      {
        holder.Controls.Add(control);
        // Fills the holder panel so the hosted control follows the bar's size.
        control.Dock = DockStyle.Fill;
      }
    }

    #endregion

    #region        Properties

    /// <summary>
    /// Se è visibile il sito NordOvest.
    /// </summary>
    public Boolean NorthWestHostVisible
    {
      get
      {
        // Resolved through _GetBar, so under a right-to-left culture this reads the mirrored bar.
        return _GetBar(eSite.NorthWest).Visible;
      }

      set
      {
        Bar bar = _GetBar(eSite.NorthWest);

        bar.Visible = value;
      }
    }

    /// <summary>
    /// Se è visibile il sito NordEst.
    /// </summary>
    public Boolean NorthEastHostVisible
    {
      get
      {
        return _GetBar(eSite.NorthEast).Visible;
      }

      set
      {
        Bar bar = _GetBar(eSite.NorthEast);

        bar.Visible = value;
      }
    }

    /// <summary>
    /// Se è visibile il sito Est.
    /// </summary>
    public Boolean EastHostVisible
    {
      get
      {
        return _GetBar(eSite.East).Visible;
      }

      set
      {
        Bar bar = _GetBar(eSite.East);

        bar.Visible = value;
      }
    }

    /// <summary>
    /// Se è visibile il sito Ovest.
    /// </summary>
    public Boolean WestHostVisible
    {
      get
      {
        return _GetBar(eSite.West).Visible;
      }

      set
      {
        Bar bar = _GetBar(eSite.West);

        bar.Visible = value;
      }
    }

    /// <summary>
    /// Se è visibile il sito Sud.
    /// </summary>
    public Boolean SouthHostVisible
    {
      get
      {
        return _GetBar(eSite.South).Visible;
      }

      set
      {
        Bar bar = _GetBar(eSite.South);

        bar.Visible = value;
        // Recalculates the fill site after the change. None of the other four visibility setters
        // does this.
        dockSite9.RecalcLayout();
      }
    }

    #endregion

    #region        Constructors

    /// <summary>
    /// Costruisce il controllo.
    /// </summary>
    public LayoutControl()
    {
      // Builds all bars and panels, so LoadControl and LoadLayout work once construction returns.
      InitializeComponent();
    }

    #endregion

    #region	Private Methods

    /// <summary>
    /// Ottiene la barra associata al sito specificato.
    /// </summary>
    /// <param name="site">Il sito.</param>
    /// <returns>La barra associata.</returns>
    private Bar _GetBar(eSite site)
    {
      // Read on every call, so changing the UI culture at run time changes which bar a site maps
      // to. Example: with IsRightToLeft true, NorthWest returns barNorthEast and East returns
      // barWest.
      Boolean isRtl = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;

      Bar bar;

      switch(site)
      {
        case eSite.NorthWest:
          bar = isRtl ? barNorthEast : barNorthWest;
          break;
        case eSite.NorthEast:
          bar = isRtl ? barNorthWest : barNorthEast;
          break;
        case eSite.East:
          bar = isRtl ? barWest : barEast;
          break;
        case eSite.West:
          bar = isRtl ? barEast : barWest;
          break;
        case eSite.South:
          // The south bar spans the full width, so it is never mirrored.
          bar = barSouth;
          break;
        default:
          // Reached only by an integer cast to eSite outside the five defined values.
          throw new ArgumentOutOfRangeException("site");
      }

      return bar;
    }

    /// <summary>
    /// Ritorna il percorso del file di layout.
    /// </summary>
    /// <returns>Il percorso.</returns>
    private String _GetLayoutFilePath()
    {
      // The layout file sits in the folder that AppFolderManager returns for UserSettings.
      String path = AppFolderManager.GetFolder(eAppFolderType.UserSettings);

      return Path.Combine(path, k_layoutFileName);
    }

    /// <summary>
    /// Rilascia le risorse usate dal controllo.
    /// </summary>
    /// <param name="disposing">true per rilasciare anche le risorse gestite.</param>
    protected override void Dispose(bool disposing)
    {
      // disposing is false when called from a finalizer, where managed components must not be
      // touched.
      if(disposing && (null != components))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region        Component Designer generated code

    /// <summary>
    /// The DocumentDockContainer tree assigned to dockSite9 sets the default split, for example 350
    /// by 127 for the north-west bar. LoadLayout replaces it whenever a saved file exists.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.dotNetBarManager1 = new DotNetBarManager(this.components);
      this.dockSite4 = new DockSite();
      this.dockSite9 = new DockSite();
      this.barNorthWest = new Bar();
      this.panelDockContainer1 = new PanelDockContainer();
      this.dockContainerItem1 = new DockContainerItem();
      this.barSouth = new Bar();
      this.panelDockContainer4 = new PanelDockContainer();
      this.dockContainerItem4 = new DockContainerItem();
      this.barNorthEast = new Bar();
      this.panelDockContainer3 = new PanelDockContainer();
      this.dockContainerItem3 = new DockContainerItem();
      this.barEast = new Bar();
      this.panelDockContainer5 = new PanelDockContainer();
      this.dockContainerItem5 = new DockContainerItem();
      this.barWest = new Bar();
      this.panelDockContainer2 = new PanelDockContainer();
      this.dockContainerItem2 = new DockContainerItem();
      this.dockSite1 = new DockSite();
      this.dockSite2 = new DockSite();
      this.dockSite8 = new DockSite();
      this.dockSite5 = new DockSite();
      this.dockSite6 = new DockSite();
      this.dockSite7 = new DockSite();
      this.dockSite3 = new DockSite();
      this.dockSite9.SuspendLayout();
      ((ISupportInitialize)(this.barNorthWest)).BeginInit();
      this.barNorthWest.SuspendLayout();
      ((ISupportInitialize)(this.barSouth)).BeginInit();
      this.barSouth.SuspendLayout();
      ((ISupportInitialize)(this.barNorthEast)).BeginInit();
      this.barNorthEast.SuspendLayout();
      ((ISupportInitialize)(this.barEast)).BeginInit();
      this.barEast.SuspendLayout();
      ((ISupportInitialize)(this.barWest)).BeginInit();
      this.barWest.SuspendLayout();
      this.SuspendLayout();
      // 
      // dotNetBarManager1
      // 
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.F1);
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlC);
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlA);
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlV);
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlX);
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlZ);
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlY);
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.Del);
      this.dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.Ins);
      this.dotNetBarManager1.BottomDockSite = this.dockSite4;
      this.dotNetBarManager1.DefinitionName = "";
      this.dotNetBarManager1.EnableFullSizeDock = false;
      this.dotNetBarManager1.FillDockSite = this.dockSite9;
      this.dotNetBarManager1.LeftDockSite = this.dockSite1;
      this.dotNetBarManager1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
      this.dotNetBarManager1.ParentForm = null;
      this.dotNetBarManager1.ParentUserControl = this;
      this.dotNetBarManager1.RightDockSite = this.dockSite2;
      this.dotNetBarManager1.Style = eDotNetBarStyle.Office2007;
      this.dotNetBarManager1.ToolbarBottomDockSite = this.dockSite8;
      this.dotNetBarManager1.ToolbarLeftDockSite = this.dockSite5;
      this.dotNetBarManager1.ToolbarRightDockSite = this.dockSite6;
      this.dotNetBarManager1.ToolbarTopDockSite = this.dockSite7;
      this.dotNetBarManager1.TopDockSite = this.dockSite3;
      // 
      // dockSite4
      // 
      this.dockSite4.AccessibleRole = AccessibleRole.Window;
      this.dockSite4.Dock = DockStyle.Bottom;
      this.dockSite4.DocumentDockContainer = new DocumentDockContainer();
      this.dockSite4.Location = new Point(0, 440);
      this.dockSite4.Name = "dockSite4";
      this.dockSite4.Size = new Size(711, 0);
      this.dockSite4.TabIndex = 3;
      this.dockSite4.TabStop = false;
      // 
      // dockSite9
      // 
      this.dockSite9.AccessibleRole = AccessibleRole.Window;
      this.dockSite9.Controls.Add(this.barNorthWest);
      this.dockSite9.Controls.Add(this.barSouth);
      this.dockSite9.Controls.Add(this.barNorthEast);
      this.dockSite9.Controls.Add(this.barEast);
      this.dockSite9.Controls.Add(this.barWest);
      this.dockSite9.Dock = DockStyle.Fill;
      this.dockSite9.DocumentDockContainer = new DocumentDockContainer(new DocumentBaseContainer[] {
            new DocumentDockContainer(new DocumentBaseContainer[] {
                  new DocumentDockContainer(new DocumentBaseContainer[] {
                        new DocumentBarContainer(this.barNorthWest, 350, 127),
                        new DocumentBarContainer(this.barWest, 350, 130)}, eOrientation.Vertical),
                  new DocumentDockContainer(new DocumentBaseContainer[] {
                        new DocumentBarContainer(this.barNorthEast, 355, 138),
                        new DocumentBarContainer(this.barEast, 355, 140)}, eOrientation.Vertical)}, eOrientation.Horizontal),
            new DocumentBarContainer(this.barSouth, 711, 156)}, eOrientation.Vertical);
      this.dockSite9.Location = new Point(0, 0);
      this.dockSite9.Name = "dockSite9";
      this.dockSite9.Size = new Size(711, 440);
      this.dockSite9.TabIndex = 8;
      this.dockSite9.TabStop = false;
      // 
      // barNorthWest
      // 
      this.barNorthWest.AccessibleDescription = "DotNetBar Bar (barNorthWest)";
      this.barNorthWest.AccessibleName = "DotNetBar Bar";
      this.barNorthWest.AccessibleRole = AccessibleRole.ToolBar;
      this.barNorthWest.CanCustomize = false;
      this.barNorthWest.CanDockBottom = false;
      this.barNorthWest.CanDockDocument = true;
      this.barNorthWest.CanDockLeft = false;
      this.barNorthWest.CanDockRight = false;
      this.barNorthWest.CanDockTab = false;
      this.barNorthWest.CanDockTop = false;
      this.barNorthWest.CanHide = true;
      this.barNorthWest.CanUndock = false;
      this.barNorthWest.Controls.Add(this.panelDockContainer1);
      this.barNorthWest.DockTabAlignment = eTabStripAlignment.Top;
      this.barNorthWest.Items.AddRange(new BaseItem[] {
            this.dockContainerItem1});
      this.barNorthWest.LayoutType = eLayoutType.DockContainer;
      this.barNorthWest.Location = new Point(0, 0);
      this.barNorthWest.Name = "barNorthWest";
      this.barNorthWest.Size = new Size(354, 124);
      this.barNorthWest.Stretch = true;
      this.barNorthWest.Style = eDotNetBarStyle.Office2007;
      this.barNorthWest.TabIndex = 0;
      this.barNorthWest.TabNavigation = true;
      this.barNorthWest.TabStop = false;
      // 
      // panelDockContainer1
      // 
      this.panelDockContainer1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
      this.panelDockContainer1.Location = new Point(3, 3);
      this.panelDockContainer1.Name = "panelDockContainer1";
      this.panelDockContainer1.Size = new Size(348, 118);
      this.panelDockContainer1.Style.Alignment = StringAlignment.Center;
      this.panelDockContainer1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
      this.panelDockContainer1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
      this.panelDockContainer1.Style.Border = eBorderType.SingleLine;
      this.panelDockContainer1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
      this.panelDockContainer1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
      this.panelDockContainer1.Style.GradientAngle = 90;
      this.panelDockContainer1.TabIndex = 0;
      // 
      // dockContainerItem1
      // 
      this.dockContainerItem1.Control = this.panelDockContainer1;
      this.dockContainerItem1.Name = "dockContainerItem1";
      this.dockContainerItem1.Text = "dockContainerItem1";
      // 
      // barSouth
      // 
      this.barSouth.AccessibleDescription = "DotNetBar Bar (barSouth)";
      this.barSouth.AccessibleName = "DotNetBar Bar";
      this.barSouth.AccessibleRole = AccessibleRole.ToolBar;
      this.barSouth.CanDockBottom = false;
      this.barSouth.CanDockDocument = true;
      this.barSouth.CanDockLeft = false;
      this.barSouth.CanDockRight = false;
      this.barSouth.CanDockTab = false;
      this.barSouth.CanDockTop = false;
      this.barSouth.CanHide = true;
      this.barSouth.CanUndock = false;
      this.barSouth.Controls.Add(this.panelDockContainer4);
      this.barSouth.DockTabAlignment = eTabStripAlignment.Top;
      this.barSouth.Items.AddRange(new BaseItem[] {
            this.dockContainerItem4});
      this.barSouth.LayoutType = eLayoutType.DockContainer;
      this.barSouth.Location = new Point(0, 257);
      this.barSouth.Name = "barSouth";
      this.barSouth.Size = new Size(711, 183);
      this.barSouth.Stretch = true;
      this.barSouth.Style = eDotNetBarStyle.Office2007;
      this.barSouth.TabIndex = 1;
      this.barSouth.TabStop = false;
      // 
      // panelDockContainer4
      // 
      this.panelDockContainer4.ColorSchemeStyle = eDotNetBarStyle.Office2007;
      this.panelDockContainer4.Location = new Point(3, 3);
      this.panelDockContainer4.Name = "panelDockContainer4";
      this.panelDockContainer4.Size = new Size(705, 177);
      this.panelDockContainer4.Style.Alignment = StringAlignment.Center;
      this.panelDockContainer4.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
      this.panelDockContainer4.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
      this.panelDockContainer4.Style.Border = eBorderType.SingleLine;
      this.panelDockContainer4.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
      this.panelDockContainer4.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
      this.panelDockContainer4.Style.GradientAngle = 90;
      this.panelDockContainer4.TabIndex = 4;
      // 
      // dockContainerItem4
      // 
      this.dockContainerItem4.Control = this.panelDockContainer4;
      this.dockContainerItem4.Name = "dockContainerItem4";
      this.dockContainerItem4.Text = "dockContainerItem4";
      // 
      // barNorthEast
      // 
      this.barNorthEast.AccessibleDescription = "DotNetBar Bar (barNorthEast)";
      this.barNorthEast.AccessibleName = "DotNetBar Bar";
      this.barNorthEast.AccessibleRole = AccessibleRole.ToolBar;
      this.barNorthEast.CanDockBottom = false;
      this.barNorthEast.CanDockDocument = true;
      this.barNorthEast.CanDockLeft = false;
      this.barNorthEast.CanDockRight = false;
      this.barNorthEast.CanDockTab = false;
      this.barNorthEast.CanDockTop = false;
      this.barNorthEast.CanHide = true;
      this.barNorthEast.CanUndock = false;
      this.barNorthEast.Controls.Add(this.panelDockContainer3);
      this.barNorthEast.DockTabAlignment = eTabStripAlignment.Top;
      this.barNorthEast.Items.AddRange(new BaseItem[] {
            this.dockContainerItem3});
      this.barNorthEast.LayoutType = eLayoutType.DockContainer;
      this.barNorthEast.Location = new Point(357, 0);
      this.barNorthEast.Name = "barNorthEast";
      this.barNorthEast.Size = new Size(354, 124);
      this.barNorthEast.Stretch = true;
      this.barNorthEast.Style = eDotNetBarStyle.Office2007;
      this.barNorthEast.TabIndex = 2;
      this.barNorthEast.TabStop = false;
      // 
      // panelDockContainer3
      // 
      this.panelDockContainer3.ColorSchemeStyle = eDotNetBarStyle.Office2007;
      this.panelDockContainer3.Location = new Point(3, 3);
      this.panelDockContainer3.Name = "panelDockContainer3";
      this.panelDockContainer3.Size = new Size(348, 118);
      this.panelDockContainer3.Style.Alignment = StringAlignment.Center;
      this.panelDockContainer3.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
      this.panelDockContainer3.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
      this.panelDockContainer3.Style.Border = eBorderType.SingleLine;
      this.panelDockContainer3.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
      this.panelDockContainer3.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
      this.panelDockContainer3.Style.GradientAngle = 90;
      this.panelDockContainer3.TabIndex = 3;
      // 
      // dockContainerItem3
      // 
      this.dockContainerItem3.Control = this.panelDockContainer3;
      this.dockContainerItem3.Name = "dockContainerItem3";
      this.dockContainerItem3.Text = "dockContainerItem3";
      // 
      // barEast
      // 
      this.barEast.AccessibleDescription = "DotNetBar Bar (barEast)";
      this.barEast.AccessibleName = "DotNetBar Bar";
      this.barEast.AccessibleRole = AccessibleRole.ToolBar;
      this.barEast.CanDockBottom = false;
      this.barEast.CanDockDocument = true;
      this.barEast.CanDockLeft = false;
      this.barEast.CanDockRight = false;
      this.barEast.CanDockTab = false;
      this.barEast.CanDockTop = false;
      this.barEast.CanHide = true;
      this.barEast.CanUndock = false;
      this.barEast.Controls.Add(this.panelDockContainer5);
      this.barEast.DockTabAlignment = eTabStripAlignment.Top;
      this.barEast.Items.AddRange(new BaseItem[] {
            this.dockContainerItem5});
      this.barEast.LayoutType = eLayoutType.DockContainer;
      this.barEast.Location = new Point(357, 127);
      this.barEast.Name = "barEast";
      this.barEast.Size = new Size(354, 127);
      this.barEast.Stretch = true;
      this.barEast.Style = eDotNetBarStyle.Office2007;
      this.barEast.TabIndex = 3;
      this.barEast.TabStop = false;
      // 
      // panelDockContainer5
      // 
      this.panelDockContainer5.ColorSchemeStyle = eDotNetBarStyle.Office2007;
      this.panelDockContainer5.Location = new Point(3, 3);
      this.panelDockContainer5.Name = "panelDockContainer5";
      this.panelDockContainer5.Size = new Size(348, 121);
      this.panelDockContainer5.Style.Alignment = StringAlignment.Center;
      this.panelDockContainer5.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
      this.panelDockContainer5.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
      this.panelDockContainer5.Style.Border = eBorderType.SingleLine;
      this.panelDockContainer5.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
      this.panelDockContainer5.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
      this.panelDockContainer5.Style.GradientAngle = 90;
      this.panelDockContainer5.TabIndex = 4;
      // 
      // dockContainerItem5
      // 
      this.dockContainerItem5.Control = this.panelDockContainer5;
      this.dockContainerItem5.Name = "dockContainerItem5";
      this.dockContainerItem5.Text = "dockContainerItem5";
      // 
      // barWest
      // 
      this.barWest.AccessibleDescription = "DotNetBar Bar (barWest)";
      this.barWest.AccessibleName = "DotNetBar Bar";
      this.barWest.AccessibleRole = AccessibleRole.ToolBar;
      this.barWest.CanDockBottom = false;
      this.barWest.CanDockDocument = true;
      this.barWest.CanDockLeft = false;
      this.barWest.CanDockRight = false;
      this.barWest.CanDockTab = false;
      this.barWest.CanDockTop = false;
      this.barWest.CanHide = true;
      this.barWest.CanUndock = false;
      this.barWest.Controls.Add(this.panelDockContainer2);
      this.barWest.DockTabAlignment = eTabStripAlignment.Top;
      this.barWest.Items.AddRange(new BaseItem[] {
            this.dockContainerItem2});
      this.barWest.LayoutType = eLayoutType.DockContainer;
      this.barWest.Location = new Point(0, 127);
      this.barWest.Name = "barWest";
      this.barWest.Size = new Size(354, 127);
      this.barWest.Stretch = true;
      this.barWest.Style = eDotNetBarStyle.Office2007;
      this.barWest.TabIndex = 4;
      this.barWest.TabStop = false;
      // 
      // panelDockContainer2
      // 
      this.panelDockContainer2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
      this.panelDockContainer2.Location = new Point(3, 3);
      this.panelDockContainer2.Name = "panelDockContainer2";
      this.panelDockContainer2.Size = new Size(348, 121);
      this.panelDockContainer2.Style.Alignment = StringAlignment.Center;
      this.panelDockContainer2.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
      this.panelDockContainer2.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
      this.panelDockContainer2.Style.Border = eBorderType.SingleLine;
      this.panelDockContainer2.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
      this.panelDockContainer2.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
      this.panelDockContainer2.Style.GradientAngle = 90;
      this.panelDockContainer2.TabIndex = 2;
      // 
      // dockContainerItem2
      // 
      this.dockContainerItem2.Control = this.panelDockContainer2;
      this.dockContainerItem2.Name = "dockContainerItem2";
      this.dockContainerItem2.Text = "dockContainerItem2";
      // 
      // dockSite1
      // 
      this.dockSite1.AccessibleRole = AccessibleRole.Window;
      this.dockSite1.Dock = DockStyle.Left;
      this.dockSite1.DocumentDockContainer = new DocumentDockContainer();
      this.dockSite1.Location = new Point(0, 0);
      this.dockSite1.Name = "dockSite1";
      this.dockSite1.Size = new Size(0, 440);
      this.dockSite1.TabIndex = 0;
      this.dockSite1.TabStop = false;
      // 
      // dockSite2
      // 
      this.dockSite2.AccessibleRole = AccessibleRole.Window;
      this.dockSite2.Dock = DockStyle.Right;
      this.dockSite2.DocumentDockContainer = new DocumentDockContainer();
      this.dockSite2.Location = new Point(711, 0);
      this.dockSite2.Name = "dockSite2";
      this.dockSite2.Size = new Size(0, 440);
      this.dockSite2.TabIndex = 1;
      this.dockSite2.TabStop = false;
      // 
      // dockSite8
      // 
      this.dockSite8.AccessibleRole = AccessibleRole.Window;
      this.dockSite8.Dock = DockStyle.Bottom;
      this.dockSite8.Location = new Point(0, 440);
      this.dockSite8.Name = "dockSite8";
      this.dockSite8.Size = new Size(711, 0);
      this.dockSite8.TabIndex = 7;
      this.dockSite8.TabStop = false;
      // 
      // dockSite5
      // 
      this.dockSite5.AccessibleRole = AccessibleRole.Window;
      this.dockSite5.Dock = DockStyle.Left;
      this.dockSite5.Location = new Point(0, 0);
      this.dockSite5.Name = "dockSite5";
      this.dockSite5.Size = new Size(0, 440);
      this.dockSite5.TabIndex = 4;
      this.dockSite5.TabStop = false;
      // 
      // dockSite6
      // 
      this.dockSite6.AccessibleRole = AccessibleRole.Window;
      this.dockSite6.Dock = DockStyle.Right;
      this.dockSite6.Location = new Point(711, 0);
      this.dockSite6.Name = "dockSite6";
      this.dockSite6.Size = new Size(0, 440);
      this.dockSite6.TabIndex = 5;
      this.dockSite6.TabStop = false;
      // 
      // dockSite7
      // 
      this.dockSite7.AccessibleRole = AccessibleRole.Window;
      this.dockSite7.Dock = DockStyle.Top;
      this.dockSite7.Location = new Point(0, 0);
      this.dockSite7.Name = "dockSite7";
      this.dockSite7.Size = new Size(711, 0);
      this.dockSite7.TabIndex = 6;
      this.dockSite7.TabStop = false;
      // 
      // dockSite3
      // 
      this.dockSite3.AccessibleRole = AccessibleRole.Window;
      this.dockSite3.Dock = DockStyle.Top;
      this.dockSite3.DocumentDockContainer = new DocumentDockContainer();
      this.dockSite3.Location = new Point(0, 0);
      this.dockSite3.Name = "dockSite3";
      this.dockSite3.Size = new Size(711, 0);
      this.dockSite3.TabIndex = 2;
      this.dockSite3.TabStop = false;
      // 
      // LayoutControl
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.dockSite9);
      this.Controls.Add(this.dockSite2);
      this.Controls.Add(this.dockSite1);
      this.Controls.Add(this.dockSite3);
      this.Controls.Add(this.dockSite4);
      this.Controls.Add(this.dockSite5);
      this.Controls.Add(this.dockSite6);
      this.Controls.Add(this.dockSite7);
      this.Controls.Add(this.dockSite8);
      this.Name = "LayoutControl";
      this.Size = new Size(711, 440);
      this.dockSite9.ResumeLayout(false);
      ((ISupportInitialize)(this.barNorthWest)).EndInit();
      this.barNorthWest.ResumeLayout(false);
      ((ISupportInitialize)(this.barSouth)).EndInit();
      this.barSouth.ResumeLayout(false);
      ((ISupportInitialize)(this.barNorthEast)).EndInit();
      this.barNorthEast.ResumeLayout(false);
      ((ISupportInitialize)(this.barEast)).EndInit();
      this.barEast.ResumeLayout(false);
      ((ISupportInitialize)(this.barWest)).EndInit();
      this.barWest.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
