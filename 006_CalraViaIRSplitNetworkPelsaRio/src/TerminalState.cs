/*
 * Ends an operation's state machine, holding the operation's result and optionally one last
 * message to send; it ignores received data and declines to handle errors.
 */
using Nit.Pelsario.Comm.Command;
using static Nit.Pelsario.Comm.Core.Core;
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio
{
    public class TerminalState : BaseState
    {
        private readonly eOperationResult m_operationResult;

        public TerminalState(eOperationResult operationResult) : this(operationResult, null)
        {
        }

        public TerminalState(eOperationResult operationResult, IMessage messageToSend)
        {
            m_operationResult = operationResult;
            // A null message leaves nothing set to send, so the two-argument form with null
            // behaves like the one-argument form.
            if (messageToSend != null)
            {
                _SetMessageToSend(messageToSend);
            }
        }

        internal eOperationResult OperationResult
        {
            get { return m_operationResult; }
        }

        public override int OperationPhase
        {
            // Returns int.MaxValue rather than a phase taken from any operation's enumeration.
            get { return int.MaxValue; }
        }

        public override bool HandleError(Error error)
        {
            // Returning false declines the error, since this state is already the last.
            return false;
        }

        public override void HandleDataReceived(object receivedMessage)
        {
        }

        public override eStateKind Kind
        {
            get { return eStateKind.Terminal; }
        }
    }
}
