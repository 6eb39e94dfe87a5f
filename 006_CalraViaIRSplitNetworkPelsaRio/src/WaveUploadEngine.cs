/*
 * Uploads a captured waveform from the device. Capture starts at StartWaveCaptureState, states
 * feed received bytes in through AppendData, and on successful completion the buffer is decoded
 * into durations and handed to DataReceived subscribers. The byte buffer lives on the shared
 * instance and is cleared on start, on completion with any result and on stop, so an upload never
 * carries bytes from an earlier run. Stopping switches straight to a terminal state that sends the
 * stop-capture message.
 */
using System;
using System.Collections.Generic;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Network.PelsaRio.WaveUploadStates;
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio
{
    public class WaveUploadEngine : OperationEngine
    {
        #region Singleton as per http://msdn.microsoft.com/en-us/library/ff650316.aspx

        private static readonly object ms_locker = new object();
        private static WaveUploadEngine ms_instance;

        #endregion

        /// <summary>
        /// Raw uploaded bytes, two for each duration, accumulated across AppendData calls until the
        /// operation completes.
        /// </summary>
        private readonly List<byte> m_waveForm = new List<byte>();

        ///<summary>
        ///This event is fired when the waveform has been received
        ///</summary>
        public event EventHandler<EventArgs<IEnumerable<int>>> DataReceived;

        private WaveUploadEngine()
        {
        }

        #region Singleton as per http://msdn.microsoft.com/en-us/library/ff650316.aspx

        public static WaveUploadEngine Instance
        {
            get
            {
                if (ms_instance == null)
                {
                    lock (ms_locker)
                    {
                        if (ms_instance == null)
                        {
                            ms_instance = new WaveUploadEngine();
                        }
                    }
                }
                return ms_instance;
            }
        }

        #endregion

        /// <summary>
        /// Decodes each little-endian byte pair into a ushort and multiplies it by 10, the inverse
        /// of the play-back serialisation: bytes 0x7B 0x00 give 123, then 1230. An odd byte count
        /// fails the precondition.
        /// </summary>
        private void _RaiseDataReceivedEvent()
        {
            Check.ValidatePrecondition(m_waveForm.Count%2 == 0);
            var waveLenghts = new List<int>();
            var currentMillisecondsDatum = new List<byte>();
            foreach (var receivedByte in m_waveForm)
            {
                currentMillisecondsDatum.Add(receivedByte);
                if (currentMillisecondsDatum.Count == 2)
                {
                    if (!BitConverter.IsLittleEndian)
                    {
                        currentMillisecondsDatum.Reverse();
                    }
                    ushort stdDuration = BitConverter.ToUInt16(currentMillisecondsDatum.ToArray(), 0);
                    int waveLength = stdDuration*10;
                    waveLenghts.Add(waveLength);
                    currentMillisecondsDatum.Clear();
                }
            }
            // The event fires only when there are subscribers; otherwise the decoded list is
            // dropped.
            if (DataReceived != null)
            {
                DataReceived(this, new EventArgs<IEnumerable<int>>(waveLenghts));
            }
        }

        protected override bool _MustCloseAndDestroyCoreOnTerminalState
        {
            get { return false; }
        }

        /// <summary>
        /// The buffer is decoded only for an Ok result but cleared for every result, so a failed or
        /// cancelled upload raises no event.
        /// </summary>
        protected override void _OnCompleted(eOperationResult operationResult)
        {
            if (operationResult == eOperationResult.Ok)
            {
                _RaiseDataReceivedEvent();
            }
            m_waveForm.Clear();
        }

        protected override BaseState _DoGetFirstState()
        {
            return new StartWaveCaptureState();
        }

        protected override void _DoInitializeOnStarting(object data)
        {
            // Starts out pessimistic: unless later code sets it through the internal setter, the
            // result stays UnexpectedError.
            AcquisitionResult = eAcquisitionResult.UnexpectedError;
            m_waveForm.Clear();
        }

        protected override double _DoCalculateCompletionPercentage()
        {
            return 0;
        }

        protected override void _OnStoppingOperation()
        {
            m_waveForm.Clear();
            IMessage stopWaveCaptureMessage = MessageFactory.CreateStopWaveCaptureMessage();
            // Jumps straight to a terminal state whose last outgoing message stops the capture;
            // its result is CancelledByUser, which _OnCompleted does not decode.
            _SetCurrentState(new TerminalState(eOperationResult.CancelledByUser, stopWaveCaptureMessage));
        }

        internal void AppendData(IEnumerable<byte> dataBlock)
        {
            Check.ValidateNotNullPrecondition(dataBlock);
            m_waveForm.AddRange(dataBlock);
        }

        public eAcquisitionResult AcquisitionResult { get; internal set; }
    }
}
