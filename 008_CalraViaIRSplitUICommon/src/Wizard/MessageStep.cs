using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Wizard
{
  /// <summary>
  /// A wizard page that shows a message. It says where Back and Next lead (null: nowhere); with a
  /// timeout it presses Next by itself once the time is over. A message shown while the wizard is
  /// finishing (Finish found something to tell first) is the last step: Finish on it finishes
  /// anyway. Any other message is not.
  /// </summary>
  public class MessageStep : WizardStep
  {
    public enum eMsgType
    {
      Info,
      Warning
    }

    #region Fields

    private readonly Label m_lbTitle = new Label();
    private readonly Label m_lbMessage = new Label();
    private readonly PictureBox m_picture = new PictureBox();
    private readonly Timer m_timer = new Timer();
    private WizardStep m_backStep;
    private WizardStep m_nextStep;
    private Int32 m_timeout;

    #endregion

    /// <summary>
    /// Raised when the timeout is over while the step is shown.
    /// </summary>
    internal event EventHandler TimedOut;

    public MessageStep()
    {
      m_lbTitle.Dock = DockStyle.Top;
      m_lbTitle.Height = 32;
      m_lbTitle.Font = new Font( Font.FontFamily, 11F, FontStyle.Bold );
      m_lbTitle.TextAlign = ContentAlignment.MiddleLeft;

      Panel pictureHost = new Panel { Dock = DockStyle.Left, Width = 48 };
      m_picture.Dock = DockStyle.Top;
      m_picture.Height = 48;
      m_picture.SizeMode = PictureBoxSizeMode.CenterImage;
      pictureHost.Controls.Add( m_picture );

      m_lbMessage.Dock = DockStyle.Fill;
      m_lbMessage.Padding = new Padding( 8 );

      Controls.Add( m_lbMessage );
      Controls.Add( pictureHost );
      Controls.Add( m_lbTitle );

      m_timer.Tick += _Handle_Timer_Tick;
    }

    #region Properties

    public WizardStep BackStep
    {
      get { return m_backStep; }
    }

    public WizardStep NextStep
    {
      get { return m_nextStep; }
    }

    /// <summary>
    /// Set by the controller when it shows the step: true when shown while the wizard finishes.
    /// </summary>
    public Boolean IsLastStep { get; internal set; }

    #endregion

    #region Public Methods

    public void Initialize( String msg, String title, eMsgType type, WizardStep backStep )
    {
      Initialize( msg, title, type, backStep, null, 0 );
    }

    public void Initialize( String msg, String title, eMsgType type, WizardStep backStep, WizardStep nextStep )
    {
      Initialize( msg, title, type, backStep, nextStep, 0 );
    }

    /// <param name="timeoutMs">After this many milliseconds on screen the step moves on to the
    /// next step by itself; 0 waits for the user.</param>
    public void Initialize( String msg, String title, eMsgType type, WizardStep backStep, WizardStep nextStep, Int32 timeoutMs )
    {
      m_lbMessage.Text = msg;
      m_lbTitle.Text = title;
      m_picture.Image = ( type == eMsgType.Warning ) ? SystemIcons.Warning.ToBitmap() : SystemIcons.Information.ToBitmap();
      m_backStep = backStep;
      m_nextStep = nextStep;
      m_timeout = timeoutMs;
    }

    #endregion

    #region Internal Methods

    internal override void _OnLoaded()
    {
      m_timer.Stop();
      if ( m_timeout > 0 )
      {
        m_timer.Interval = m_timeout;
        m_timer.Start();
      }
    }

    internal override void _OnUnloaded()
    {
      m_timer.Stop();
    }

    #endregion

    private void _Handle_Timer_Tick( Object sender, EventArgs e )
    {
      m_timer.Stop();
      EventHandler handler = TimedOut;
      if ( handler != null )
      {
        handler( this, EventArgs.Empty );
      }
    }

    protected override void Dispose( Boolean disposing )
    {
      if ( disposing )
      {
        m_timer.Dispose();
      }
      base.Dispose( disposing );
    }
  }
}
