/*
 * Opens configuration by sending the go-to-configuration message; any reply, which is not
 * inspected, advances the download to Go2CfgEx8State.
 */
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.FwDatabaseDownloadStates
{
    internal class Go2CfgState : BaseState
    {
        internal Go2CfgState()
        {
            IMessage requestMessage = MessageFactory.CreateGo2CfgMessage();
            _SetMessageToSend(requestMessage);
        }

        public override int OperationPhase
        {
            get { return (int)eFwDatabaseDownloadPhase.Go2Cfg; }
        }

        public override void HandleDataReceived(object receivedMessage)
        {
            _SetNextState(new Go2CfgEx8State());
        }
    }
}
