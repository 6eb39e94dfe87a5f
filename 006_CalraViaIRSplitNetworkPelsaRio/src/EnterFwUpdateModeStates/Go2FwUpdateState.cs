/*
 * Sends the command that switches the device into firmware-update mode and ends the operation: Ok
 * if the reply is an acknowledgement, Error for any other frame.
 */
using Nit.Pelsario.Comm.Command;
using static Nit.Pelsario.Comm.Core.Core;

namespace CalraVia.IRSplit.Network.PelsaRio.EnterFwUpdateModeStates
{
    class Go2FwUpdateState : BaseState
    {
        internal Go2FwUpdateState()
        {
            _SetMessageToSend(Messages.MessageFactory.CreateGo2FwUpdateMessage());
        }

        public override void HandleDataReceived(object receivedMessage)
        {
            var receivedFrame = (IMessage)receivedMessage;
            if (Messages.MessageHelper.IsAckMessage(receivedFrame))
                _SetNextState(new TerminalState(eOperationResult.Ok));
            else
                _SetNextState(new TerminalState(eOperationResult.Error));
        }

        public override int OperationPhase { get { return 0; } }
    }
}
