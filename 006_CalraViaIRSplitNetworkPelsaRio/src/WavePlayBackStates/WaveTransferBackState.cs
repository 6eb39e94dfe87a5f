/*
 * Sends a serialized wave back to the device in blocks, one per acknowledged round. The
 * constructor splits the data, queues the first block and keeps this state current. Each
 * acknowledgement advances the index and queues the next block; after the last one the operation
 * moves to wave playback. Any reply that is not an acknowledgement ends with Error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nit.Pelsario.Comm.Command;
using static Nit.Pelsario.Comm.Core.Core;
using CalraVia.IRSplit.Common.Extensions;

namespace CalraVia.IRSplit.Network.PelsaRio.WavePlayBackStates
{
    class WaveTransferBackState : BaseState
    {
        internal WaveTransferBackState(IEnumerable<byte> serializedWave)
        {
            // Blocks are at most the transfer frame's maximum data size; the list is fixed for the
            // life of the state.
            m_dataBlockList = serializedWave.Split(Messages.IrStreamTransferBackMessage.k_maxDataBlockSize);

            var messageToSend = _CreateMessageToSend();
            _SetMessageToSend(messageToSend);

            _SetNextState(this);
        }

        IMessage _CreateMessageToSend()
        {
            // Each frame tells the device how many blocks follow it: with 3 blocks, indexes 0, 1,
            // 2 send 2, 1, 0.
            var numOfMissingFrames = m_dataBlockList.Count - m_blockIndex - 1;
            return Messages.MessageFactory.CreateIrStreamTransferBackMessage(
                (ushort)numOfMissingFrames,
                m_dataBlockList[m_blockIndex]);
        }

        public override void HandleDataReceived(object receivedMessage)
        {
            var receivedFrame = (IMessage)receivedMessage;
            if (!Messages.MessageHelper.IsAckMessage(receivedFrame))
            {
                _SetNextState(new TerminalState(eOperationResult.Error));
                return;
            }

            // The index moves only after an acknowledgement, so the block at the current index is
            // the one the device confirmed.
            ++m_blockIndex;
            if (m_blockIndex >= m_dataBlockList.Count)
            {
                _SetNextState(new WavePlayBackState());
                return;
            }

            var messageToSend = _CreateMessageToSend();
            _SetMessageToSend(messageToSend);

            _SetNextState(this);
        }

        readonly ReadOnlyCollection<IEnumerable<byte>> m_dataBlockList;
        short m_blockIndex;

        public override int OperationPhase { get { return (int)eWavePlayBackPhase.TransferBack; } }
        /// <summary>
        /// The sub-phase is one-based: block index 0 reports 1, and after the last acknowledgement
        /// of 3 blocks it reads 4.
        /// </summary>
        public override int OperationSubPhase { get { return m_blockIndex + 1; } }
    }
}
