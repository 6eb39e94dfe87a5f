/*
 * Wraps MessageBox.Show so every box is captioned with the product name; the three Show methods
 * offer OK alone with a fixed icon.
 */
using System;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Forms
{
  /// <summary>
  /// The program's message boxes, captioned with the product name.
  /// </summary>
  public static class MsgBox
  {
    public static void ShowInfo( String message )
    {
      MessageBox.Show( message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information );
    }

    public static void ShowWarning( String message )
    {
      MessageBox.Show( message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning );
    }

    public static void ShowError( String message )
    {
      MessageBox.Show( message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
    }

    public static DialogResult PromptYesNo( String message )
    {
      // Yes/No has no Cancel button, so the box offers no Esc or close-box exit and the result is
      // Yes or No.
      return MessageBox.Show( message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
    }
  }
}
