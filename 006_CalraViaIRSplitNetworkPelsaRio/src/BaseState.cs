/*
 * Base class for the steps of a message exchange: each state names the message to send and, once a
 * reply arrives, the state to go to next. The engine set through SetContext reads MessageToSend
 * and NextState after each handled event. Until a subclass calls _SetNextState, the next state is
 * an error terminal, so a state that handles nothing ends the operation with an error.
 */
using System;
using System.Linq;
using Nit.Pelsario.Comm.Command;
using static Nit.Pelsario.Comm.Core.Core;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Network.PelsaRio
{
    public abstract class BaseState
    {
        BaseState m_nextState;
        IMessage m_messageToSend;
        OperationEngine m_context;

        protected BaseState()
        {
            // The type check stops each TerminalState from building another TerminalState in its
            // own constructor without end; so a terminal state's own next state stays null unless
            // it sets one.
            if (GetType() != typeof(TerminalState))
                m_nextState = new TerminalState(eOperationResult.Error);
        }

        public abstract void HandleDataReceived(object receivedMessage);
        public abstract int OperationPhase { get; }

        protected void _SetMessageToSend(IMessage message)
        {
            Check.ValidateNotNullPrecondition(message);
            // Working-kind states may not queue messages; master and slave states may.
            Check.ValidatePrecondition(Kind != eStateKind.Working);

            m_messageToSend = message;
        }

        protected void _SetNextState(BaseState nextState)
        {
            Check.ValidateNotNullPrecondition(nextState);

            m_nextState = nextState;
        }

        public OperationEngine Context { get { return m_context; } }

        public virtual string Name
        {
            get
            {
                // Takes the last dot-separated segment of the full type name, so
                // "A.B.TryConnectState" yields "TryConnectState".
                var className = GetType().ToString();
                var substrings = className.Split('.');
                return substrings.Last();
            }
        }

        public virtual int OperationSubPhase { get { return 0; } }

        public virtual bool HandleError(Nit.Pelsario.Comm.Core.Core.Error error)
        {
            // The default reaction to any error is to end in the error terminal; returning true
            // tells the caller the error was taken over here.
            _SetNextState(new TerminalState(eOperationResult.Error));
            return true;
        }

        public virtual void HandleDataSent(object sentMessage)
        {
            // NOP.
        }

        public virtual void HandleBlockedMessagesEndSending(bool sending)
        {
            // NOP.
        }

        public virtual eStateKind Kind { get { return eStateKind.Master; } }

        internal BaseState NextState
        { 
            get 
            {
                Check.ValidateNotNullPostcondition(m_nextState);

                return m_nextState;
            } 
        }

        internal IMessage MessageToSend { get { return m_messageToSend; } }

        internal void SetContext(OperationEngine context)
        {
            Check.ValidateNotNullPrecondition(context);
            m_context = context;
        }
    }
}
