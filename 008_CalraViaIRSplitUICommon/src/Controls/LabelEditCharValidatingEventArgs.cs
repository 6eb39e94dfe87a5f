namespace CalraVia.IRSplit.UI.Common.Controls
{
  using System.ComponentModel;

  /// <summary>
  /// Label edit char validationg event args class.
  /// </summary>
  public class LabelEditCharValidatingEventArgs : CancelEventArgs
  {
    /// <summary>
    /// Character from WM_CHAR; cancelling drops it before it reaches the edit box.
    /// </summary>
    private readonly char m_cCharPressed;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="c">char.</param>
    public LabelEditCharValidatingEventArgs( char c )
    {
      m_cCharPressed = c;
    }

    /// <summary>
    /// pressed char.
    /// </summary>
    public char CharPressed
    {
      get { return m_cCharPressed; }
    }
  }
}
