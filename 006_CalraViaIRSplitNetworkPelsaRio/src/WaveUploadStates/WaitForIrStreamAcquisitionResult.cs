/*
 * Waits for the device to report the result of acquiring an IR stream, without sending anything
 * first. The parsed result is stored on the upload engine. An Ok result queues an acknowledgement
 * and moves on to stream uploading; any other result ends with Error after logging a warning, and
 * a frame of another type ends with Error and a negative acknowledgement.
 */
using Nit.Pelsario.Comm.Command;
using static Nit.Pelsario.Comm.Core.Core;
using CalraVia.IRSplit.Common.Extensions;

using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Network.PelsaRio.WaveUploadStates
{
    class WaitForIrStreamAcquisitionResult : BaseState
    {
        public override void HandleDataReceived(object receivedMessage)
        {
            var receivedFrame = (IMessage)receivedMessage;
            if (Messages.MessageHelper.IsIrStreamAcquisitionResultMessage(receivedFrame))
            {
                // Values from 101 up are read as Ok by the parser.
                var acquisitionResult = Messages.IrStreamAcquisitionResultMessage.ParseAcquisitionResult(receivedFrame);

                // The result is stored before branching, so the engine keeps it even when the
                // operation then fails.
                var context = (WaveUploadEngine)Context;
                context.AcquisitionResult = acquisitionResult;

                if (acquisitionResult == eAcquisitionResult.Ok)
                {
                    _SetNextState(new WaveStreamUploadingState());
                    _SetMessageToSend(Messages.MessageFactory.CreateAckMessage());
                }
                else
                {
                    var ackMessage = Messages.MessageFactory.CreateAckMessage();
                    // The acknowledgement is handed to the terminal state together with the error
                    // result, so the device's report is still acknowledged while the operation
                    // fails.
                    _SetNextState(new TerminalState(eOperationResult.Error, ackMessage));

                    var message = "Acquisition Result: " + acquisitionResult;
                    Logger.WriteWarning(message);
                }
            }
            else
            {
                var nackMessage = Messages.MessageFactory.CreateNackMessage();
                // Only here does the reply become a negative acknowledgement, since the frame was
                // not the expected result report.
                _SetNextState(new TerminalState(eOperationResult.Error, nackMessage));
            }
        }

        public override int OperationPhase { get { return (int)eWaveFormUploadPhase.WaitForIrStreamAcquired; } }
        /// <summary>
        /// Slave kind marks a state that waits for the device to speak first; the constructor
        /// queues no message, and only Working states are barred from queuing one.
        /// </summary>
        public override eStateKind Kind { get { return eStateKind.Slave; } }
    }
}
