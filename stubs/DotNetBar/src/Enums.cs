// Stand-in for DevComponents DotNetBar (commercial suite, not available): the enumerations the
// program names. Values only select behaviour where the stand-in gives one.

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle { Office2007, VS2005 }

    public enum eBarType { Toolbar, StatusBar }

    public enum eGrabHandleStyle { None, ResizeHandle }

    public enum eItemAlignment { Near, Far }

    public enum eShortcut { None, F1, CtrlC, CtrlA, CtrlV, CtrlX, CtrlZ, CtrlY, Del, Ins }

    public enum eOrientation { Horizontal, Vertical }

    public enum eTabStripAlignment { Top, Bottom }

    public enum eLayoutType { Toolbar, DockContainer }

    public enum eColorSchemePart { None, PanelBackground, PanelBackground2, PanelBorder, PanelText }

    public enum eBorderType { None, SingleLine }
}

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme { Blue, Black }
}
