/*
 * Base for states that do local work instead of exchanging messages. The engine subscribes to
 * Completed, calls DoWork, and moves to NextState when the subclass raises Completed. Core
 * callbacks do nothing while such a state is current, and HandleError returning false keeps the
 * engine from advancing on an error.
 */
using CalraVia.IRSplit.Network.PelsaRio.Messages;
using Nit.Pelsario.Comm.Core;
using System;
using System.Runtime.CompilerServices;

namespace CalraVia.IRSplit.Network.PelsaRio
{
  public abstract class BaseWorkingState : BaseState
  {
    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Event Completed   >>>>>>>>>>>>>>>>>>>>>>>>>

    EventHandler m_completedDelegate;
    public event EventHandler Completed
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_completedDelegate += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_completedDelegate -= value;
      }
    }

    protected void _RaiseCompletedEvent()
    {
      // Copying the delegate first means a handler removed on another thread between the check and
      // the call cannot leave a null to invoke.
      var eventHandler = m_completedDelegate;

      if (eventHandler != null)
      {
        eventHandler(this, EventArgs.Empty);
      }
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Event Completed   >>>>>>>>>>>>>>>>>>>>>>>>>

    protected abstract void  _DoWork();


    internal void  DoWork()
    {
      _DoWork();
    }


    public override void HandleBlockedMessagesEndSending(bool sending)
    {
    }

    public override void HandleDataReceived(object receivedMessage)
    {
    }

    public override void  HandleDataSent(object sentMessage)
    {
    }

    public override bool  HandleError(Core.Error     error)
    {
      return false;
    }

    public override eStateKind  Kind
    {
      get
      {
        return eStateKind.Working;
      }
    }
  }
}
