using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.UI.Common.Controls
{
  /// <summary>
  /// A titled frame around a PaneContent. The content can be hidden and shown; an owner can lock it
  /// hidden (for example during an import), and then requests to show it wait until every owner
  /// has unlocked it.
  /// </summary>
  public class Pane : UserControl, IPane
  {
    #region Fields

    private readonly PaneContent m_content;
    private readonly Label m_lbTitle = new Label();
    private readonly List<Object> m_lockOwners = new List<Object>();
    private Boolean m_contentShown = true;

    #endregion

    #region Constructors

    public Pane( PaneContent content, String title )
    {
      Check.ValidateNotNullPrecondition( content );

      m_content = content;

      m_lbTitle.Dock = DockStyle.Top;
      m_lbTitle.Height = 20;
      m_lbTitle.TextAlign = ContentAlignment.MiddleLeft;
      m_lbTitle.Padding = new Padding( 4, 0, 0, 0 );
      m_lbTitle.BackColor = SystemColors.ActiveCaption;
      m_lbTitle.ForeColor = SystemColors.ActiveCaptionText;
      m_lbTitle.Font = new Font( Font, FontStyle.Bold );
      m_lbTitle.Text = title;

      m_content.Dock = DockStyle.Fill;
      Controls.Add( m_content );
      Controls.Add( m_lbTitle );

      m_content.InitOwnerPane( this );
    }

    #endregion

    #region IPane

    public Control TheControl
    {
      get { return this; }
    }

    public String Title
    {
      get { return m_lbTitle.Text; }
      set { m_lbTitle.Text = value; }
    }

    public void HidePaneContent()
    {
      m_contentShown = false;
      _UpdateContentVisibility();
    }

    /// <summary>
    /// Shows the content, or once the last lock goes while it is locked.
    /// </summary>
    public void ShowPaneContent()
    {
      m_contentShown = true;
      _UpdateContentVisibility();
    }

    public void Localize( String title )
    {
      Title = title;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Hides the content and keeps it hidden until the owner unlocks it.
    /// </summary>
    public void HidePaneContentAndLock( Object owner )
    {
      Check.ValidateNotNullPrecondition( owner );

      if ( !m_lockOwners.Contains( owner ) )
      {
        m_lockOwners.Add( owner );
      }
      _UpdateContentVisibility();
    }

    /// <summary>
    /// Removes the owner's lock and shows the content, if no other owner still locks it.
    /// </summary>
    public void ShowPaneContentAndUnlock( Object owner )
    {
      Check.ValidateNotNullPrecondition( owner );

      m_lockOwners.Remove( owner );
      ShowPaneContent();
    }

    #endregion

    #region Private Methods

    private void _UpdateContentVisibility()
    {
      m_content.Visible = m_contentShown && ( m_lockOwners.Count == 0 );
    }

    #endregion
  }
}
