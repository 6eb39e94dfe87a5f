/*
 * Checks for the device over two replies: the first must be an ack and the second a valid
 * object-model reply. A wrong reply at either step ends with an Error terminal state, and the
 * valid reply ends with Ok.
 */
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.TryConnectStates
{
  internal class ObjectModelRequestState : BaseState
  {
    bool m_ackReceived;

    internal ObjectModelRequestState()
    {
      var lookForObjectMessageToSend = MessageFactory.CreateObjectModelRequestMessage();
      _SetMessageToSend(lookForObjectMessageToSend);
    }

    public override void HandleDataReceived(object receivedMessage)
    {
      var message = (IMessage) receivedMessage;

      if (!m_ackReceived)
      {
        if (message.IsAckMessage())
        {
          m_ackReceived = true;

          // Staying here with a null message makes the engine send nothing and wait for the
          // object-model reply that follows the ack.
          _SetNextState(this);
          _SetMessageToSend(MessageFactory.CreateNullMessage());
        }
        else
        {
          _SetNextState(new TerminalState(eOperationResult.Error));
        }
      }
      else
      {
        if (message.IsValidObjectModelReplyMessage())
        {
          _SetNextState(new TerminalState(eOperationResult.Ok));
        }
        else
        {
          _SetNextState(new TerminalState(eOperationResult.Error));
        }
      }
    }

    public override int OperationPhase
    {
      get
      {
        return (int)eTryConnectPhase.ObjectModelRequest;
      }
    }
  }
}
