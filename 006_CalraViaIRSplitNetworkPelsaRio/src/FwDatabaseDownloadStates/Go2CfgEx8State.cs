/*
 * Sends the go-to-Ex8-configuration message and, on any reply, without checking it, advances to
 * EraseEx8State in the firmware database download sequence.
 */
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.FwDatabaseDownloadStates
{
    internal class Go2CfgEx8State : BaseState
    {
        internal Go2CfgEx8State()
        {
            _SetMessageToSend(MessageFactory.CreateGo2CfgEx8Message());
        }

        public override int OperationPhase
        {
            get { return (int)eFwDatabaseDownloadPhase.Go2CfgEx8; }
        }

        public override void HandleDataReceived(object receivedMessage)
        {
            _SetNextState(new EraseEx8State());
        }
    }
}
