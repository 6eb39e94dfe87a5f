/*
 * Asks the device for its hardware version in two rounds. The first reply must be an
 * acknowledgement; the state then stays current and sends a null message. The second reply must be
 * the version reply, which is stored in the engine's device info before ending with Ok. Any other
 * frame in either round ends with Error.
 */
using System;
using Nit.Pelsario.Comm.Command;
using static Nit.Pelsario.Comm.Core.Core;

namespace CalraVia.IRSplit.Network.PelsaRio.DeviceInfoRequestStates
{
    class HardwareVersionRequestState : BaseState
    {
        internal HardwareVersionRequestState()
        {
            _SetMessageToSend(Messages.MessageFactory.CreateHardwareVersionRequestMessage());
        }

        Version _ExtractVersion(IMessage message)
        {
            // The first three payload bytes are read as major, minor and build, so bytes 2, 1, 5
            // give version 2.1.5.
            var versionH = message.FieldINFO[0];
            var versionL = message.FieldINFO[1];
            var build = message.FieldINFO[2];

            return new Version(versionH, versionL, build);
        }

        public override void HandleDataReceived(object receivedMessage)
        {
            var receivedFrame = (IMessage)receivedMessage;
            if (!m_ackReceived)
            {
                if (Messages.MessageHelper.IsAckMessage(receivedFrame))
                {
                    m_ackReceived = true;

                    // Staying in this state lets the second reply reach the branch below, as
                    // m_ackReceived is now true.
                    _SetNextState(this);
                    _SetMessageToSend(Messages.MessageFactory.CreateNullMessage());
                }
                else
                {
                    _SetNextState(new TerminalState(eOperationResult.Error));
                }
            }
            else
            {
                if (Messages.MessageHelper.IsHardwareVersionReplyMessage(receivedFrame))
                {
                    // The cast assumes the engine running this state is a DeviceInfoRequestEngine.
                    var context = (DeviceInfoRequestEngine)Context;
                    var version = _ExtractVersion(receivedFrame);
                    context.DeviceInfo.HardwareVersion = version;
                    _SetNextState(new TerminalState(eOperationResult.Ok));
                }
                else
                {
                    _SetNextState(new TerminalState(eOperationResult.Error));
                }
            }
        }

        bool m_ackReceived;

        public override int OperationPhase { get { return 0; } }
    }
}
