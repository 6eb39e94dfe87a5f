using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Themes
{
  /// <summary>
  /// Gives a form and its controls the colours of the program's theme. The element each control
  /// plays is told by the Tag string it carries (for example "standardForm/uiStatusBar").
  /// </summary>
  public static class ThemeManager
  {
    private class _Style
    {
      internal Color BackColor;
      internal Color ForeColor;
    }

    private static readonly Dictionary<String, _Style> ms_styles = new Dictionary<String, _Style>
    {
      { "standardForm/mainOffice2007Form", new _Style { BackColor = Color.FromArgb( 213, 228, 242 ), ForeColor = Color.Black } },
      { "standardForm/menuStrip", new _Style { BackColor = Color.FromArgb( 227, 239, 255 ), ForeColor = Color.Black } },
      { "standardForm/uiCommandBar", new _Style { BackColor = Color.FromArgb( 227, 239, 255 ), ForeColor = Color.Black } },
      { "standardForm/bar1", new _Style { BackColor = Color.FromArgb( 200, 221, 245 ), ForeColor = Color.Black } },
      { "standardForm/uiStatusBar", new _Style { BackColor = Color.FromArgb( 64, 64, 64 ), ForeColor = Color.White } },
    };

    /// <summary>
    /// Styles the form and every control under it whose Tag names a themed element.
    /// </summary>
    public static void ApplyTheme( Form form )
    {
      if ( form == null )
      {
        throw new ArgumentNullException( "form" );
      }
      _Apply( form );
    }

    private static void _Apply( Control control )
    {
      String tag = control.Tag as String;
      _Style style;
      if ( tag != null && ms_styles.TryGetValue( tag, out style ) )
      {
        control.BackColor = style.BackColor;
        control.ForeColor = style.ForeColor;
      }
      foreach ( Control child in control.Controls )
      {
        _Apply( child );
      }
    }
  }
}
