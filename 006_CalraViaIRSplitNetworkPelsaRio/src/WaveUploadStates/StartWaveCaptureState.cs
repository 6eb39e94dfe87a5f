/*
 * Sends the start-wave-capture message. An ack moves on to WaitForIrStreamAcquisitionResult, and
 * any other reply ends the upload with an Error terminal state. Its phase marks the
 * StartWaveCapture step in progress events.
 */
using CalraVia.IRSplit.Network.PelsaRio.Messages;
using Nit.Pelsario.Comm.Command;

namespace CalraVia.IRSplit.Network.PelsaRio.WaveUploadStates
{
  class StartWaveCaptureState : BaseState
  {
    internal StartWaveCaptureState()
    {
      var messageToSend = MessageFactory.CreateStartWaveCaptureMessage();
      _SetMessageToSend(messageToSend);
    }

    public override void HandleDataReceived(object receivedMessage)
    {
      var message = (Message) receivedMessage;

      if (message.IsAckMessage())
      {
        _SetNextState(new WaitForIrStreamAcquisitionResult());
      }
      else
      {
        _SetNextState(new TerminalState(eOperationResult.Error));
      }
    }
    
    public override int OperationPhase
    {
      get
      {
        return (int)eWaveFormUploadPhase.StartWaveCapture;
      }
    }
  }
}
