/*
 * Opens a connection by sending the try-connect command; an acknowledgement moves on to requesting
 * the object model, while any other frame ends the operation with Error.
 */
using Nit.Pelsario.Comm.Command;
using static Nit.Pelsario.Comm.Core.Core;

namespace CalraVia.IRSplit.Network.PelsaRio.TryConnectStates
{
    class TryConnectState : BaseState
    {
        internal TryConnectState()
        {
            _SetMessageToSend(Messages.MessageFactory.CreateTryConnectMessage());
        }


        public override void HandleDataReceived(object receivedMessage)
        {
            var receivedFrame = (IMessage)receivedMessage;
            if (Messages.MessageHelper.IsAckMessage(receivedFrame))
                _SetNextState(new ObjectModelRequestState());
            else
                _SetNextState(new TerminalState(eOperationResult.Error) );
        }

        public override int OperationPhase { get { return 0; } }
    }
}
