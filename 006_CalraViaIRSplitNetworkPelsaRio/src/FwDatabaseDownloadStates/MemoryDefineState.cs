/*
 * Tells the device how much memory the firmware database needs and advances to MemoryBlockState on
 * any reply.
 */
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.FwDatabaseDownloadStates
{
    internal class MemoryDefineState : BaseState
    {
        internal MemoryDefineState()
        {
            // The size is read from the engine singleton when this state is constructed, so
            // FwDatabaseToDownload must already be set by then.
            uint fwDatabaseLength = (uint) FwDatabaseDownloadEngine.Instance.FwDatabaseToDownload.Count;
            _SetMessageToSend(MessageFactory.CreateMemoryDefineMessage(fwDatabaseLength));
        }

        public override int OperationPhase
        {
            get { return (int)eFwDatabaseDownloadPhase.FwDatabaseMemoryDefine; }
        }

        public override void HandleDataReceived(object receivedMessage)
        {
            _SetNextState(new MemoryBlockState());
        }
    }
}
