/*
 * Shows one exception in a dialog whose OK button both accepts and cancels, so Enter and Esc close
 * it with DialogResult.OK. Setting Exception fills the message label and the details box together.
 * Setting any gradient property repaints at once, and ResizeRedraw repaints on each resize.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Forms
{
  /// <summary>
  /// The window of ExceptionDialog: the exception's message on top, its full text (type, stack,
  /// inner exceptions) below, and a Close button; the background may be a vertical gradient.
  /// </summary>
  public class ExceptionDialogForm : Form
  {
    private readonly Label m_lbMessage = new Label();
    private readonly TextBox m_txtDetails = new TextBox();
    private readonly Button m_btnClose = new Button();
    private Exception m_exception;
    private Boolean m_gradientBackground;
    private Color m_gradientColor1 = SystemColors.Control;
    private Color m_gradientColor2 = SystemColors.ControlDark;

    public ExceptionDialogForm()
    {
      Text = Application.ProductName;
      Size = new Size( 560, 380 );
      StartPosition = FormStartPosition.CenterParent;
      MinimizeBox = false;
      MaximizeBox = false;
      ShowInTaskbar = false;
      // Without ResizeRedraw only newly exposed strips would repaint on resize, and the gradient
      // would not stretch to the new size.
      SetStyle( ControlStyles.ResizeRedraw, true );

      m_lbMessage.Dock = DockStyle.Top;
      m_lbMessage.Height = 60;
      m_lbMessage.Padding = new Padding( 8 );
      m_lbMessage.BackColor = Color.Transparent;

      m_txtDetails.Dock = DockStyle.Fill;
      m_txtDetails.Multiline = true;
      m_txtDetails.ReadOnly = true;
      m_txtDetails.ScrollBars = ScrollBars.Both;
      m_txtDetails.WordWrap = false;

      m_btnClose.Text = "OK";
      m_btnClose.DialogResult = DialogResult.OK;
      m_btnClose.Dock = DockStyle.Bottom;

      // Docking is laid out from the last added control backwards, so the button takes the bottom,
      // the label the top, and the Fill box only the space that is left.
      Controls.Add( m_txtDetails );
      Controls.Add( m_lbMessage );
      Controls.Add( m_btnClose );
      AcceptButton = m_btnClose;
      CancelButton = m_btnClose;
      ActiveControl = m_btnClose;
    }

    public Exception Exception
    {
      get { return m_exception; }
      set
      {
        m_exception = value;
        // A null exception clears both texts.
        m_lbMessage.Text = ( value != null ) ? value.Message : String.Empty;
        // A multiline TextBox breaks lines only on "\r\n": a lone "\n" becomes "\r\n", while an
        // existing "\r\n" first turns into "\r\r\n" and the second Replace brings it back to
        // "\r\n".
        m_txtDetails.Text = ( value != null ) ? value.ToString().Replace( "\n", Environment.NewLine ).Replace( "\r\r", "\r" ) : String.Empty;
      }
    }

    public Boolean GradientBackground
    {
      get { return m_gradientBackground; }
      set { m_gradientBackground = value; Invalidate(); }
    }

    public Color GradientColor1
    {
      get { return m_gradientColor1; }
      set { m_gradientColor1 = value; Invalidate(); }
    }

    public Color GradientColor2
    {
      get { return m_gradientColor2; }
      set { m_gradientColor2 = value; Invalidate(); }
    }

    protected override void OnPaintBackground( PaintEventArgs e )
    {
      // An empty client area, as when the form is minimized, falls back to the plain background,
      // since LinearGradientBrush rejects a zero-sized rectangle.
      if ( !m_gradientBackground || ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0 )
      {
        base.OnPaintBackground( e );
        return;
      }
      // A new brush is made and disposed on each paint, so it always matches the current size and
      // colours.
      using ( Brush brush = new LinearGradientBrush( ClientRectangle, m_gradientColor1, m_gradientColor2, LinearGradientMode.Vertical ) )
      {
        e.Graphics.FillRectangle( brush, ClientRectangle );
      }
    }
  }
}
