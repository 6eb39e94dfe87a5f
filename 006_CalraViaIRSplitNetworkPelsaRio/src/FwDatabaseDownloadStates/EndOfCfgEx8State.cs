/*
 * Sends the end-of-Ex8-configuration message and moves to EndOfCfgState on whatever reply arrives,
 * without inspecting it.
 */
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.FwDatabaseDownloadStates
{
    internal class EndOfCfgEx8State : BaseState
    {
        internal EndOfCfgEx8State()
        {
            _SetMessageToSend(MessageFactory.CreateEndCfgEx8Message());
        }

        public override int OperationPhase
        {
            get { return (int)eFwDatabaseDownloadPhase.EndCfgEx8; }
        }

        public override void HandleDataReceived(object receivedMessage)
        {
            _SetNextState(new EndOfCfgState());
        }
    }
}
