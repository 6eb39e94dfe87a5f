/*
 * Asks the device for its firmware version in two exchanges: the request must first be
 * acknowledged, then the version reply is awaited in this same state. The three version bytes go
 * into the DeviceInfoRequestEngine's DeviceInfo, and control passes to
 * HardwareVersionRequestState. Any unexpected message ends the operation with an error.
 */
using System;
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.DeviceInfoRequestStates
{
    internal class FirmwareVersionRequestState : BaseState
    {
        /// <summary>
        /// False until the request is acknowledged; it decides which of the two expected replies
        /// HandleDataReceived checks for.
        /// </summary>
        private bool m_ackReceived;

        internal FirmwareVersionRequestState()
        {
            _SetMessageToSend(MessageFactory.CreateFirmwareVersionRequestMessage());
        }

        /// <summary>
        /// Reads the first three INFO bytes as major, minor and build, e.g. 1, 4, 2 gives 1.4.2;
        /// the INFO field is expected to hold at least three bytes.
        /// </summary>
        private Version _ExtractVersion(IMessage message)
        {
            byte mayor = message.FieldINFO[0];
            byte minor = message.FieldINFO[1];
            byte patch = message.FieldINFO[2];
            var extractedVersion = new Version(mayor, minor, patch);
            return extractedVersion;
        }


        public override void HandleDataReceived(object receivedMessage)
        {
            var currentMessage = (IMessage) receivedMessage;
            if (!m_ackReceived)
            {
                if (MessageHelper.IsAckMessage(currentMessage))
                {
                    m_ackReceived = true;
                    // Staying in this state, with the NullMessage singleton as the outgoing
                    // message, lets the next incoming message, the version reply, reach the else
                    // branch.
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
                if (MessageHelper.IsFirmwareVersionReplyMessage(currentMessage))
                {
                    var deviceInfoRequestEngine = (DeviceInfoRequestEngine) Context;
                    deviceInfoRequestEngine.DeviceInfo.FirmwareVersion = _ExtractVersion(currentMessage);
                    _SetNextState(new HardwareVersionRequestState());
                }
                else
                {
                    _SetNextState(new TerminalState(eOperationResult.Error));
                }
            }
        }

        public override int OperationPhase
        {
            get { return 0; }
        }
    }
}
