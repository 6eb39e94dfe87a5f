/*
 * Runs one device operation as a chain of states over a Core connection. StartOperation creates
 * the core and lets the subclass take its input. It then either enters the first state directly or
 * first runs a nested TryConnectEngine, whose completion opens the port and enters that state.
 * Core callbacks go to the current state, after which the engine moves to that state's NextState,
 * sending messages according to the state's kind. A terminal state sends its last message, may
 * close the core, calls _OnCompleted and raises OperationCompleted on a pool thread once the
 * engine is no longer running.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using Nit.CalraVia.Common.Logger;
using Nit.Pelsario.Comm.Command;
using Nit.Pelsario.Comm.Core;
using System.Threading;
using System.Diagnostics;
using CalraVia.IRSplit.Network.Resx;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Network.PelsaRio.Messages;
using CalraVia.IRSplit.Network.PelsaRio.Settings;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Network.PelsaRio.TryConnectStates;
using CalraVia.IRSplit.Common.Reflection;

namespace CalraVia.IRSplit.Network.PelsaRio
{
  public abstract class OperationEngine : IDisposable
  {
    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Fields   >>>>>>>>>>>>>>>>>>>>>>>>>

    bool                    m_disposed;

    /// <summary>
    /// m_coreLocker guards creating and destroying the core, and m_locker makes StartOperation and
    /// StopOperation run one at a time.
    /// </summary>
    private readonly object m_coreLocker      = new object();
    private readonly object m_locker          = new object();

    bool                    m_isRunning;
    protected Core          m_core;
    BaseState               m_currentState;
    TryConnectEngine        m_tryConnectEngine;
    string                  m_comPort;
    /// <summary>
    /// Set at the end of terminal handling. The pool thread raising OperationCompleted waits on it,
    /// so listeners already see IsRunning as false.
    /// </summary>
    readonly AutoResetEvent m_waitHandle      = new AutoResetEvent(false);

    /// <summary>
    /// Records every state entered, repeats included: a state that names itself next is pushed
    /// again on each step.
    /// </summary>
    readonly Stack<BaseState> m_stateStack    = new Stack<BaseState>();


    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Fields  >>>>>>>>>>>>>>>>>>>>>>>>>


    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Event: Core  >>>>>>>>>>>>>>>>>>>>>>>>>

    void _Handle_Core_OnError(Core.Error error)
    {
      // Callbacks outside a running operation are dropped, and the same check guards the other
      // three handlers.
      if (!IsRunning)
      {
        return;
      }

      // The state decides: true advances to its NextState, and false ignores the error, as
      // BaseWorkingState always does.
      var reinit = CurrentState.HandleError(error);
      if (reinit)
      {
        _AfterDataOrErrorReceived();
      }
    }

    void _Handle_Core_OnDataReceived(object messageReceived)
    {
      if (!IsRunning)
      {
        return;
      }

      CurrentState.HandleDataReceived(messageReceived);
      _AfterDataOrErrorReceived();
    }

    void _Handle_Core_OnDataSent(object messageSent)
    {
      if (!IsRunning)
      {
        return;
      }
      
      CurrentState.HandleDataSent(messageSent);
    }

    void _Handle_Core_OnBlockedMessagesEndSending(bool sending)
    {
      if (!IsRunning)
      {
        return;
      }

      CurrentState.HandleBlockedMessagesEndSending(sending);
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Event: Core  >>>>>>>>>>>>>>>>>>>>>>>>>

    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Event: WorkingState  >>>>>>>>>>>>>>>>>>>>>>>>>

    void _Handle_WorkingState_Completed(object            sender,
                                         System.EventArgs e)
    {
      var workingState = (BaseWorkingState) sender;
      // Unsubscribing before moving on keeps one handler per entry, since _SetCurrentState
      // subscribes again whenever a working state becomes current.
      workingState.Completed -= _Handle_WorkingState_Completed;

      _SetCurrentState(workingState.NextState);
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Event: WorkingState  >>>>>>>>>>>>>>>>>>>>>>>>>

    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Event: TryConnectEngine  >>>>>>>>>>>>>>>>>>>>>>>>>

    void _Handle_TryConnectEngine_OperationCompleted(object            sender,
                                                      EventArgs<eOperationResult> e)
    {
      // Read before the nested engine is disposed and dropped.
      var comPort = m_tryConnectEngine.ComPort;
      m_tryConnectEngine.OperationCompleted -= _Handle_TryConnectEngine_OperationCompleted;
      m_tryConnectEngine.Dispose();
      m_tryConnectEngine = null;

      // Stopped during the connect check: the operation has already ended.
      if (!m_isRunning)
      {
        return;
      }

      // A failed connect check becomes this operation's result and is raised directly on this
      // thread, without waiting on m_waitHandle.
      if (e.Value != eOperationResult.Ok)
      {
        m_isRunning = false;

        lock (m_operationCompletedLocker)
        {
          if (m_operationCompletedDelegate != null)
          {
            m_operationCompletedDelegate(this, new EventArgs<eOperationResult>(e.Value));
          }
        }
        return;
      }
      
      Thread.Sleep(100);


      // Keeps the core built by StartOperation if it still exists, and builds a new one only if it
      // was destroyed meanwhile.
      _CreateCore();

      var result = m_core.Open(comPort, _LogPelsaRio);
      if (result)
      {
        m_stateStack.Clear();
        _SetCurrentState(_DoGetFirstState());
      }
      else
      {
        m_isRunning = false;
      
        lock (m_operationCompletedLocker)
        {
          if (m_operationCompletedDelegate != null)
          {
            // The connect check passed, so a failed open is reported as an error of its own.
            m_operationCompletedDelegate(this, new EventArgs<eOperationResult>(eOperationResult.Error));
          }
        }
      }
    }



    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Event: TryConnectEngine  >>>>>>>>>>>>>>>>>>>>>>>>>


    #region <<<<<<<<<<<<<<<<<<<<<<<<<  StateChanged  >>>>>>>>>>>>>>>>>>>>>>>>>

    /// <summary>
    /// Add and remove are serialized on this instance. Raising runs on a pool thread with a copy of
    /// the delegate, so handlers can run after later transitions and out of order.
    /// </summary>
    EventHandler<EventArgs<BaseState>> m_stateChangedDelegate;

    public event EventHandler<EventArgs<BaseState>> StateChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_stateChangedDelegate += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_stateChangedDelegate -= value;
      }
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  StateChanged  >>>>>>>>>>>>>>>>>>>>>>>>>


    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Dispose and destructors   >>>>>>>>>>>>>>>>>>>>>>>>>

    protected OperationEngine()
    {
    }

    void _Dispose(bool disposing)
    {
      if (disposing)
      {
        // Disposing only marks the engine and detaches it from the core without calling Close.
        // ReleaseResources closes a connected core first.
        m_disposed = true;

        _DestroyCore();
      }
    }

    bool _CreateCore()
    {
      lock (m_coreLocker)
      {
        // Returns false when a core already exists. StartOperation treats true as a sign that the
        // new connection must be checked first.
        if (m_core != null)
        {
          return false;
        }
            
        m_core                            = ActivationService.InvokePrivateConstructor<Core>();
        m_core.SetupConfiguration(Files.PelsaRio_config);

        m_core.OnError                    += _Handle_Core_OnError;
        m_core.OnDataSended               += _Handle_Core_OnDataSent;
        m_core.OnDataReceived             += _Handle_Core_OnDataReceived;
        m_core.OnBlockedMessagesEndSending += _Handle_Core_OnBlockedMessagesEndSending;

        return true;
      }
    }

    void _DestroyCore()
    {
      lock (m_coreLocker)
      {
        if (m_core == null)
        {
          return;
        }

        m_core.SetupConfiguration(Files.PelsaRio_config);

        // Detaching all four handlers stops a dropped core from calling into this engine.
        m_core.OnError                    -= _Handle_Core_OnError;
        m_core.OnDataSended               -= _Handle_Core_OnDataSent;
        m_core.OnDataReceived             -= _Handle_Core_OnDataReceived;
        m_core.OnBlockedMessagesEndSending -= _Handle_Core_OnBlockedMessagesEndSending;

        m_core                            = null;
      }
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Dispose and destructors   >>>>>>>>>>>>>>>>>>>>>>>>>

    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Operation Completed   >>>>>>>>>>>>>>>>>>>>>>>>>

    readonly object m_operationCompletedLocker = new object();

    EventHandler<EventArgs<eOperationResult>> m_operationCompletedDelegate;
    /// <summary>
    /// Uses an explicit lock instead of Synchronized accessors, so the raise sites can hold the
    /// same lock while invoking and keep add and remove out of an invocation in progress.
    /// </summary>
    public event EventHandler<EventArgs<eOperationResult>> OperationCompleted
    {
      add
      {
        lock (m_operationCompletedLocker)
        {
          m_operationCompletedDelegate += value;
        }
      }

      remove
      {
        lock (m_operationCompletedLocker)
        {
          m_operationCompletedDelegate -= value;
        }
      }
    }

    void _RaiseOperationCompletedAsyncEvent(eOperationResult operationResult)

    {
      ThreadPool.QueueUserWorkItem(_RaiseOperationCompletedEventImpl, operationResult);
    }

    void _RaiseOperationCompletedEventImpl(object state)
    {
      // Blocks until terminal handling finishes. An AutoResetEvent releases one waiter per Set,
      // and a Set that comes first stays signalled until this wait takes it.
      m_waitHandle.WaitOne();

      var operationResult = (eOperationResult) state;

      lock (m_operationCompletedLocker)
      {
        if (m_operationCompletedDelegate != null)
        {
          m_operationCompletedDelegate(this, new EventArgs<eOperationResult>(operationResult));
        }
      }
    }
    
    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Operation Completed   >>>>>>>>>>>>>>>>>>>>>>>>>

    #region <<<<<<<<<<<<<<<<<<<<<<<<<  OperationProgress   >>>>>>>>>>>>>>>>>>>>>>>>>

    EventHandler<OperationProgressEventArgs> m_operationProgressDelegate;
    public event EventHandler<OperationProgressEventArgs> OperationProgress
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_operationProgressDelegate += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_operationProgressDelegate -= value;
      }
    }

    void _RaiseOperationProgressEvent()
    {
      var eventHandler = m_operationProgressDelegate;
      if (eventHandler != null)
      {
        // Computed only when someone listens, from the subclass at the moment of the transition.
        var completionPercentage = _DoCalculateCompletionPercentage();

        eventHandler(this, new OperationProgressEventArgs(completionPercentage,
                                                          CurrentState.OperationPhase,
                                                          CurrentState.OperationSubPhase));
      }
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  OperationProgress   >>>>>>>>>>>>>>>>>>>>>>>>>


    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Public methods   >>>>>>>>>>>>>>>>>>>>>>>>>

    /// <summary>
    /// Sends through the current core, so call it only while a core exists.
    /// </summary>
    public void SendAckMessage()
    {
      var ackMessage = MessageFactory.CreateAckMessage();
      m_core.SendMessage(ackMessage);
    }

    public string ComPort
    {
      get
      {
        return m_comPort;
      }
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Public methods   >>>>>>>>>>>>>>>>>>>>>>>>>


    #region <<<<<<<<<<<<<<<<<<<<<<<<<  IsLogPelsario   >>>>>>>>>>>>>>>>>>>>>>>>>

    /// <summary>
    /// Read from the user environment on every access. The value "1" turns on Core logging at open
    /// and makes the log target open when the operation ends.
    /// </summary>
    bool _LogPelsaRio
    {
      get
      {
        const string varName = "LOG_PELSARIO";

        var value = Environment.GetEnvironmentVariable(varName, EnvironmentVariableTarget.User);
        return value == "1";
      }
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  IsLogPelsario   >>>>>>>>>>>>>>>>>>>>>>>>>

    #region <<<<<<<<<<<<<<<<<<<<<<<<<  States management   >>>>>>>>>>>>>>>>>>>>>>>>>

    void _AfterDataOrErrorReceived()
    {
      // For a Slave state, the message it holds after handling the reply is sent once the next
      // state is current, so the answer to it reaches that state.
      if (CurrentState.Kind == eStateKind.Slave)
      {
        var lastMessageToSend = CurrentState.MessageToSend;

        // Only a move to a terminal state may leave no message.
        if (CurrentState.NextState.Kind != eStateKind.Terminal)
        {
          Check.ValidateNotNullInvariant(lastMessageToSend);
        }

        // A null message, like the one ObjectModelRequestState sets after its ack, makes this step
        // wait for the next reply without sending.
        _SetCurrentState(CurrentState.NextState);

        // A terminal state sends its own message.
        if (CurrentState.Kind != eStateKind.Terminal && !_IsNullMessage(lastMessageToSend))
        {
          m_core.SendMessage(lastMessageToSend);
        }
      }
      else
      {
        // Nothing is sent here for other kinds, since a Master state sends its message on entry in
        // _SetCurrentState.
        _SetCurrentState(CurrentState.NextState);
      }
    }

    bool _IsNullMessage(IMessage message)
    {
      return message.IsNullMessage();
    }

    void _RaiseStateChangedEventAsync(object state)
    {
      var eventHandler = m_stateChangedDelegate;
      if (eventHandler != null)
      {
        var baseState = (BaseState) state;
        eventHandler(this, new EventArgs<BaseState>(baseState));
      }
    }

    /// <summary>
    /// Errors from Close are swallowed, so the core is destroyed even when closing fails.
    /// </summary>
    void _CloseAndDestroyCore()
    {
      lock (m_coreLocker)
      {
        if (m_core == null)
        {
          return;
        }

        if (m_core.IsConnected)
        {
          try
          {
            m_core.Close();
          }
          catch (Exception)
          {
          }
        }

        _DestroyCore();
      }
    }

    protected void _SetCurrentState(BaseState state)
    {
      // The context is set first so the state can reach this engine while it is handled.
      state.SetContext(this);

      // Re-entering the same state, as MemoryBlockState does for each block, raises no
      // StateChanged.
      if (!ReferenceEquals(state, m_currentState))
      {
        ThreadPool.QueueUserWorkItem(_RaiseStateChangedEventAsync, state);
      }

      m_stateStack.Push(state);
      m_currentState = state;
      
      switch (CurrentState.Kind)
      {
        case eStateKind.Terminal:
          var terminalState = (TerminalState) CurrentState;

          // This value is handed to Process.Start below when logging is on.
          var startProcess = Log.PathLogFile();

          if (terminalState.MessageToSend != null && !_IsNullMessage(terminalState.MessageToSend))
          {
            m_core.SendMessage(terminalState.MessageToSend);
          }

          // Order matters: the last message goes out before the core closes, _OnCompleted cleans
          // up subclass data before OperationCompleted is queued, and m_waitHandle is set last so
          // that event runs only after IsRunning is false.
          if (_MustCloseAndDestroyCoreOnTerminalState)
          {
            _CloseAndDestroyCore();
          }

          _OnCompleted(terminalState.OperationResult);

          _RaiseOperationCompletedAsyncEvent(terminalState.OperationResult);
              
          if (_LogPelsaRio)
          {
            Process.Start(startProcess);
          }

          m_isRunning = false;
          m_waitHandle.Set();
          break;

        case eStateKind.Master:
          // Master states must carry a message, and a null message lets a state be entered without
          // sending.
          Check.ValidateNotNullInvariant(CurrentState.MessageToSend);

          if (!_IsNullMessage(CurrentState.MessageToSend))
          {
            m_core.SendMessage(CurrentState.MessageToSend);
          }
          break;

        case eStateKind.Working:
          var workingState = (BaseWorkingState) CurrentState;
          // Subscribed before DoWork so that a Completed raised synchronously inside it is still
          // handled.
          workingState.Completed += _Handle_WorkingState_Completed;
          workingState.DoWork();
          break;
      }


      // The terminal state gets no progress event, because OperationCompleted reports it.
      if (m_currentState.Kind != eStateKind.Terminal)
      {
        _RaiseOperationProgressEvent();
      }
    }
    
    protected virtual void _OnCompleted(eOperationResult operationResult)
    {
    }
    
    protected abstract BaseState  _DoGetFirstState();
    protected virtual  void       _DoInitializeOnStarting(object data)
    {
    }

    /// <summary>
    /// The default stop ends through a CancelledByUser terminal state, so the usual terminal path
    /// runs, OperationCompleted included.
    /// </summary>
    protected virtual void        _OnStoppingOperation()
    {
      _SetCurrentState(new TerminalState(eOperationResult.CancelledByUser));
    }

    protected abstract double     _DoCalculateCompletionPercentage();

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  States management   >>>>>>>>>>>>>>>>>>>>>>>>>

    public ReadOnlyCollection<BaseState>  StateStack
    {
      get
      {
        // A Stack enumerates from the top, so index 0 is the most recent state.
        var list = new List<BaseState>(m_stateStack);
        return new ReadOnlyCollection<BaseState>(list);
      }
    }
    

    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Public methods   >>>>>>>>>>>>>>>>>>>>>>>>>

    public bool StartOperation(string comPortName, object operationData)
    {
      lock (m_locker)
      {
        Check.ValidatePrecondition(!m_disposed);
        Check.ValidatePrecondition(!IsRunning);


        m_isRunning = true;
        m_comPort   = comPortName;


        bool result;

        var created = _CreateCore();

        // Input is stored before any state exists, since states such as MemoryBlockState read it
        // when they are constructed.
        _DoInitializeOnStarting(operationData);


        // The check runs when the core was just created or is not connected. True here only means
        // the nested check got under way, and the outcome arrives through OperationCompleted.
        if (_NeedTryConnectBeforeStartingOperation && (created || !m_core.IsConnected))
        {
          m_tryConnectEngine = new TryConnectEngine();
          m_tryConnectEngine.OperationCompleted += _Handle_TryConnectEngine_OperationCompleted;

          result = m_tryConnectEngine.StartOperation(comPortName, null);
        }
        else
        {
          result = true;

          if (!m_core.IsConnected)
          {
            result = m_core.Open(comPortName, _LogPelsaRio);
          }
          
          if (result)
          {
            m_stateStack.Clear();
            _SetCurrentState(_DoGetFirstState());
          }
        }

        if (!result)
        {
          m_isRunning = false;
        }

        return result;
      }
    }

    public void StopOperation()
    {
      lock (m_locker)
      {
        Check.ValidatePrecondition(!m_disposed);
        Check.ValidatePrecondition(IsRunning);

        try
        {
          // Exceptions while stopping are swallowed, and the engine ends up not running either
          // way.
          _OnStoppingOperation();
        }
        catch (Exception)
        {
        }

        m_isRunning = false;
      }
    }
      
    public bool      IsRunning
    {
      get
      {
        return m_isRunning;
      }
    }
    
    public BaseState CurrentState
    {
      get
      {
        return m_currentState;
      }
    }
    
    /// <summary>
    /// TryConnectEngine returns false here, which keeps the nested check from starting another one.
    /// </summary>
    protected virtual bool _NeedTryConnectBeforeStartingOperation
    {
      get
      {
        return true;
      }
    }
    
    /// <summary>
    /// With true, every run closes the port at the end, so the next StartOperation builds a core
    /// again and repeats the connect check.
    /// </summary>
    protected virtual bool _MustCloseAndDestroyCoreOnTerminalState
    {
      get
      {
        return true;
      }
    }
    
    public void Dispose()
    {
      _Dispose(true);
    }
    
    public void ReleaseResources()
    {
      _CloseAndDestroyCore();
    }
    
    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Public methods   >>>>>>>>>>>>>>>>>>>>>>>>>
  }
}
