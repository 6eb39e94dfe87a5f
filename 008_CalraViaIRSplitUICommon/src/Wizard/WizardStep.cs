using System;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Wizard
{
  /// <summary>
  /// A page of a wizard. A step raises UIStateChanged when what the user entered changes, so its
  /// controller can enable or disable the wizard buttons again.
  /// </summary>
  public class WizardStep : UserControl
  {
    public event EventHandler UIStateChanged;

    protected void _OnUIStateChanged()
    {
      EventHandler handler = UIStateChanged;
      if ( handler != null )
      {
        handler( this, EventArgs.Empty );
      }
    }

    /// <summary>
    /// Called when the wizard shows the step.
    /// </summary>
    internal virtual void _OnLoaded()
    {
    }

    /// <summary>
    /// Called when the wizard leaves the step.
    /// </summary>
    internal virtual void _OnUnloaded()
    {
    }
  }
}
