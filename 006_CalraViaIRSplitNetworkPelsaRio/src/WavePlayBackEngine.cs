/*
 * Plays a waveform back on the device. The start data, a sequence of durations, is serialised into
 * two-byte values, transfer-back states send them in blocks, and a final play-back state triggers
 * output. The engine is a lazily created shared instance, and on each start it recomputes the
 * serialised form and the message count; the first state and the progress calculation both read
 * these.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Network.PelsaRio.Messages;
using CalraVia.IRSplit.Network.PelsaRio.WavePlayBackStates;

namespace CalraVia.IRSplit.Network.PelsaRio
{
    public class WavePlayBackEngine : OperationEngine
    {
        private static readonly object ms_locker = new object();
        private static WavePlayBackEngine ms_instance;

        private ReadOnlyCollection<byte> m_serializedWaveForm;
        private int m_totalNumOfMessagesToSend;

        /// <summary>
        /// Each duration is divided by 10, with truncation, and stored as a little-endian ushort,
        /// e.g. 1234 and 1239 both become 123, bytes 0x7B 0x00. The reversal is needed only on
        /// big-endian hosts, where BitConverter yields the high byte first.
        /// </summary>
        private ReadOnlyCollection<byte> _SerializeWaveForm(IEnumerable<int> waveForm)
        {
            var serializedWaveForm = new List<byte>();
            foreach (var waveItem in waveForm)
            {
                ushort stdLength = (ushort)(waveItem / 10);
                var serializedLengthItem = new List<byte>(BitConverter.GetBytes(stdLength));
                if (!BitConverter.IsLittleEndian)
                {
                    serializedLengthItem.Reverse();
                }
                serializedWaveForm.AddRange(serializedLengthItem);
            }
            return new ReadOnlyCollection<byte>(serializedWaveForm);
        }

        public static WavePlayBackEngine Instance
        {
            get
            {
                if (ms_instance == null)
                {
                    lock (ms_locker)
                    {
                        if (ms_instance == null)
                        {
                            ms_instance = new WavePlayBackEngine();
                        }
                    }
                }
                return ms_instance;
            }
        }

        protected override BaseState _DoGetFirstState()
        {
            return new WaveTransferBackState(m_serializedWaveForm);
        }

        protected override void _DoInitializeOnStarting(object data)
        {
            Check.ValidateNotNullPrecondition(data);
            // The start data must be the waveform as a sequence of int durations; anything else
            // fails the precondition.
            Check.ValidatePrecondition(data is IEnumerable<int>);
            var waveForm = (IEnumerable<int>) data;
            m_serializedWaveForm = _SerializeWaveForm(waveForm);
            // One message for each block Split returns at the 68-byte limit, plus one counted for
            // the play-back step, which also keeps the divisor in the progress calculation above
            // zero.
            m_totalNumOfMessagesToSend = m_serializedWaveForm.Split(IrStreamTransferBackMessage.k_maxDataBlockSize).Count + 1;
        }

        /// <summary>
        /// During transfer-back the state's sub-phase counts the blocks done; in play-back every
        /// block counts as done, so with 4 messages in total progress is 3/4 = 0.75. Any other
        /// phase reports 0.
        /// </summary>
        protected override double _DoCalculateCompletionPercentage()
        {
            double currentProgress = 0;
            double totalProgress = m_totalNumOfMessagesToSend;
            switch ((eWavePlayBackPhase)CurrentState.OperationPhase)
            {
                case eWavePlayBackPhase.TransferBack:
                    currentProgress = CurrentState.OperationSubPhase;
                    break;
                case eWavePlayBackPhase.PlayBack:
                    currentProgress = m_totalNumOfMessagesToSend - 1;
                    break;
            }
            return currentProgress/totalProgress;
        }
    }
}
