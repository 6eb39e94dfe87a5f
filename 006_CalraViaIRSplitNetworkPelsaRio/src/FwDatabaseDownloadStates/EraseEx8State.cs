/*
 * Sends the EraseEx8 message and moves to MemoryDefineState on any reply. The engine counts this
 * phase as the third message.
 */
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.FwDatabaseDownloadStates
{
  class EraseEx8State : BaseState
  {
    internal EraseEx8State()
    {
      var messageToSend = MessageFactory.CreateEraseEx8Message();
      _SetMessageToSend(messageToSend);
    }
    
    public override int OperationPhase
    {
      get
      {
        return (int)eFwDatabaseDownloadPhase.EraseEx8;
      }
    }

    public override void  HandleDataReceived(object receivedMessage)
    {
      _SetNextState(new MemoryDefineState());
    }
  }
}
