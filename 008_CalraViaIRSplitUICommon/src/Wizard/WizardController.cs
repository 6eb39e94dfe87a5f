using System;

namespace CalraVia.IRSplit.UI.Common.Wizard
{
  /// <summary>
  /// Drives a wizard: it says which buttons are enabled, which step Next and Back lead to, and what
  /// Finish and Cancel do (they close the WizardForm themselves). The WizardForm calls it for each
  /// button and shows the steps it loads.
  /// </summary>
  public abstract class WizardController
  {
    #region Fields

    private WizardForm m_wizardForm;
    private WizardStep m_currentStep;
    private Boolean m_finishing;

    #endregion

    #region Overridables

    public abstract Boolean NextEnabled();

    public abstract Boolean BackEnabled();

    public abstract Boolean FinishEnabled();

    public abstract Boolean CancelEnabled();

    /// <summary>
    /// The step Next leads to; null stays on the current step.
    /// </summary>
    public abstract WizardStep GoNext();

    /// <summary>
    /// The step Back leads to; null stays on the current step.
    /// </summary>
    public abstract WizardStep GoBack();

    public abstract WizardStep GetFirstStep();

    public abstract void Finish();

    public abstract void Cancel();

    /// <summary>
    /// Called once the WizardForm owns the controller (the form's events can be handled from here).
    /// </summary>
    protected virtual void _OnWizardFormInitialized()
    {
    }

    #endregion

    #region Protected Members

    protected WizardStep _CurrentStep
    {
      get { return m_currentStep; }
    }

    protected WizardForm WizardForm
    {
      get { return m_wizardForm; }
    }

    /// <summary>
    /// Shows the step and updates the buttons.
    /// </summary>
    protected void _LoadStep( WizardStep step )
    {
      if ( m_currentStep != null )
      {
        m_currentStep._OnUnloaded();
      }

      m_currentStep = step;

      MessageStep messageStep = step as MessageStep;
      if ( messageStep != null )
      {
        messageStep.IsLastStep = m_finishing;
        messageStep.TimedOut -= _Handle_MessageStep_TimedOut;
        messageStep.TimedOut += _Handle_MessageStep_TimedOut;
      }

      if ( m_wizardForm != null )
      {
        m_wizardForm._ShowStep( step );
      }
      step._OnLoaded();
      _UpdateButtons();
    }

    protected void _UpdateButtons()
    {
      if ( m_wizardForm != null )
      {
        m_wizardForm._UpdateButtons();
      }
    }

    #endregion

    #region Internal Methods (called by the WizardForm)

    internal void _Attach( WizardForm wizardForm )
    {
      m_wizardForm = wizardForm;
      _OnWizardFormInitialized();
      _LoadStep( GetFirstStep() );
    }

    internal void _DoNext()
    {
      WizardStep step = GoNext();
      if ( step != null )
      {
        _LoadStep( step );
      }
      else
      {
        _UpdateButtons();
      }
    }

    internal void _DoBack()
    {
      WizardStep step = GoBack();
      if ( step != null )
      {
        _LoadStep( step );
      }
      else
      {
        _UpdateButtons();
      }
    }

    internal void _DoFinish()
    {
      m_finishing = true;
      try
      {
        Finish();
      }
      finally
      {
        m_finishing = false;
      }
    }

    internal void _DoCancel()
    {
      Cancel();
    }

    internal void _OnClosed()
    {
      if ( m_currentStep != null )
      {
        m_currentStep._OnUnloaded();
      }
    }

    #endregion

    private void _Handle_MessageStep_TimedOut( Object sender, EventArgs e )
    {
      // The timeout presses Next as the user would, on the step still shown.
      if ( sender == m_currentStep && NextEnabled() )
      {
        _DoNext();
      }
    }
  }
}
