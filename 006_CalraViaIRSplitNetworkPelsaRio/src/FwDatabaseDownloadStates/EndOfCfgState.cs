/*
 * Sends the EndCfg message and ends the download with Ok on the next reply, whatever it holds. The
 * engine counts this phase as the last message.
 */
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.FwDatabaseDownloadStates
{
  class EndOfCfgState : BaseState
  {
    internal EndOfCfgState()
    {
      var messageToSend = MessageFactory.CreateEndCfgMessage();
      _SetMessageToSend(messageToSend);
    }
    
    public override int OperationPhase
    {
      get
      {
        return (int)eFwDatabaseDownloadPhase.EndCfg;
      }
    }

    public override void  HandleDataReceived(object receivedMessage)
    {
      _SetNextState(new TerminalState(eOperationResult.Ok));
    }
  }
}
