/*
 * Hosts a wizard's current step above a button bar and forwards each button press to the
 * controller. The controller drives the form back through _ShowStep and _UpdateButtons. Each
 * controller action runs inside _CallController, whose flag lets OnFormClosing tell a close made
 * by the controller from a click on the close box, which becomes a deferred Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.UI.Common.Wizard
{
  /// <summary>
  /// The window of a wizard: the current step above, Back / Next / Finish / Cancel below, all
  /// driven by its controller. Closing the window with its close box counts as Cancel.
  /// </summary>
  public class WizardForm : Form
  {
    #region Fields

    private readonly WizardController m_controller;
    private readonly Panel m_stepHost = new Panel();
    private readonly FlowLayoutPanel m_buttonsPanel = new FlowLayoutPanel();
    private readonly Button m_btnBack = new Button();
    private readonly Button m_btnNext = new Button();
    private readonly Button m_btnFinish = new Button();
    private readonly Button m_btnCancel = new Button();
    private Boolean m_controllerCall;
    /// <summary>
    /// Latches to true once the controller closes the form during one of its actions, and is never
    /// reset.
    /// </summary>
    private Boolean m_closeAllowed;

    #endregion

    public WizardForm( WizardController controller )
    {
      Check.ValidateNotNullPrecondition( controller );

      m_controller = controller;

      StartPosition = FormStartPosition.CenterParent;
      MinimizeBox = false;
      MaximizeBox = false;
      ShowInTaskbar = false;
      Size = new Size( 500, 350 );

      m_btnBack.Text = "< Back";
      m_btnNext.Text = "Next >";
      m_btnFinish.Text = "Finish";
      m_btnCancel.Text = "Cancel";
      m_btnBack.Click += ( sender, e ) => _CallController( m_controller._DoBack );
      m_btnNext.Click += ( sender, e ) => _CallController( m_controller._DoNext );
      m_btnFinish.Click += ( sender, e ) => _CallController( m_controller._DoFinish );
      m_btnCancel.Click += ( sender, e ) => _CallController( m_controller._DoCancel );

      m_buttonsPanel.Dock = DockStyle.Bottom;
      m_buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
      m_buttonsPanel.AutoSize = true;
      m_buttonsPanel.Padding = new Padding( 4 );
      // Right-to-left flow puts the first control added at the right edge, so the buttons read
      // Back, Next, Finish, Cancel from left to right.
      m_buttonsPanel.Controls.AddRange( new Control[] { m_btnCancel, m_btnFinish, m_btnNext, m_btnBack } );

      m_stepHost.Dock = DockStyle.Fill;

      // Docking lays out the last added control first, so the button bar takes the bottom edge
      // before the step panel fills the rest.
      Controls.Add( m_stepHost );
      Controls.Add( m_buttonsPanel );

      // Comes last so the controller can already show a step and set the buttons.
      m_controller._Attach( this );
    }

    #region Internal Methods

    internal void _ShowStep( WizardStep step )
    {
      // A null step leaves the page empty.
      m_stepHost.Controls.Clear();
      if ( step != null )
      {
        step.Dock = DockStyle.Fill;
        m_stepHost.Controls.Add( step );
      }
    }

    internal void _UpdateButtons()
    {
      // Only mirrors the controller's answers, so it must be called again whenever they may
      // change.
      m_btnBack.Enabled = m_controller.BackEnabled();
      m_btnNext.Enabled = m_controller.NextEnabled();
      m_btnFinish.Enabled = m_controller.FinishEnabled();
      m_btnCancel.Enabled = m_controller.CancelEnabled();
    }

    #endregion

    #region Overrides

    protected override void OnFormClosing( FormClosingEventArgs e )
    {
      // Closing from Finish or Cancel stays allowed from then on.
      m_closeAllowed |= m_controllerCall;
      if ( !m_closeAllowed && e.CloseReason == CloseReason.UserClosing )
      {
        // The close box asks the controller to cancel, after this event; the controller closes
        // the form when it is done.
        e.Cancel = true;
        if ( m_controller.CancelEnabled() )
        {
          // Runs through _CallController, so a close the controller makes while cancelling is let
          // through.
          BeginInvoke( new Action( () => _CallController( m_controller._DoCancel ) ) );
        }
        return;
      }
      // Closes for other reasons, such as Windows shutting down, are not held back.
      base.OnFormClosing( e );
    }

    protected override void OnFormClosed( FormClosedEventArgs e )
    {
      m_controller._OnClosed();
      base.OnFormClosed( e );
    }

    #endregion

    private void _CallController( Action action )
    {
      m_controllerCall = true;
      try
      {
        action();
      }
      finally
      {
        // Reset in finally, so an exception from the controller leaves later close-box clicks
        // handled as before.
        m_controllerCall = false;
      }
    }
  }
}
