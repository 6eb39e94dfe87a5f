/*
 * Sends the play-back command as the last step of wave play-back; an acknowledge ends the
 * operation with Ok, and any other reply ends it with Error.
 */
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.WavePlayBackStates
{
    internal class WavePlayBackState : BaseState
    {
        internal WavePlayBackState()
        {
            _SetMessageToSend(MessageFactory.CreateWavePlayBackMessage());
        }

        public override void HandleDataReceived(object receivedMessage)
        {
            var message = (IMessage) receivedMessage;
            if (MessageHelper.IsAckMessage(message))
            {
                _SetNextState(new TerminalState(eOperationResult.Ok));
            }
            else
            {
                _SetNextState(new TerminalState(eOperationResult.Error));
            }
        }

        /// <summary>
        /// The PlayBack phase makes WavePlayBackEngine count every transfer block as complete.
        /// </summary>
        public override int OperationPhase
        {
            get { return (int)eWavePlayBackPhase.PlayBack; }
        }
    }
}
