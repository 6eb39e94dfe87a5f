using System;
using System.Windows.Forms;

using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.UI.Common.Controls
{
  /// <summary>
  /// Creates a "PaneContent" object. 
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1063:ImplementIDisposableCorrectly" )]
  [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA2214:DoNotCallOverridableMethods" )]
  public class PaneContent : UserControl
  {
    #region Protected Attributes

    /// <summary>
    /// Set once by InitOwnerPane; stays null until the owner pane attaches this content, so derived
    /// code must not use it before _OnOwnerPaneInitialized runs.
    /// </summary>
    protected IPane m_ownerPane;

    #endregion

    #region Events

    /// <summary>
    /// Backing delegate for SelectionChanged; null while no handler is attached.
    /// </summary>
    private event EventHandler m_selectionChanged;
    /// <summary>
    /// Fires when item selection changes.
    /// </summary>
    public event EventHandler SelectionChanged
    {
      add { m_selectionChanged += value; }
      remove { m_selectionChanged -= value; }
    }

    #endregion

    #region Protected & Internal Methods

    /// <summary>
    /// Fires SelectionChanged event.
    /// </summary>
    protected void _RaiseSelectionChangedEvent()
    {
      // Raising with no subscribers is a no-op rather than a null dereference.
      if (m_selectionChanged != null)
      {
        m_selectionChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// When overridden in derived classes contains instructions which will be executed as soon as the PaneContent is initialized by its owner Pane.
    /// </summary>
    protected virtual void _OnOwnerPaneInitialized()
    {
    }

    /// <summary>
    /// Can be called only once per instance: a second call, or a null pane, fails the precondition
    /// checks before any state changes.
    /// </summary>
    internal void InitOwnerPane(IPane pane)
    {
      Check.ValidateNotNullPrecondition(pane);
      Check.ValidatePrecondition(m_ownerPane == null);

      m_ownerPane = pane;
      // Called after m_ownerPane is assigned so overrides can rely on it being set.
      _OnOwnerPaneInitialized();
    }
    #endregion

    #region Public Properties & Methods

    /// <summary>
    /// The underlying selected contained object.
    /// </summary>
    public virtual Object SelectedItem
    {
      // Derived types must override this; the base getter always throws.
      get { throw new NotImplementedException( "\"SelectedItem\" must be implemented by derived types" ); }
    }

    #endregion
  }
}
