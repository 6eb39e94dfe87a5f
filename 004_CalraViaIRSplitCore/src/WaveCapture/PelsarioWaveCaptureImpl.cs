/*
 * Adapts WaveUploadEngine to the wave capture interface. Start subscribes to the engine's data and
 * completion events and starts an upload on a COM port; Stop halts the engine if it is running and
 * detaches both handlers. Received integer lists are raised as OnOffSegmentList payloads through
 * WaveFormReceived, and failed completions are mapped to eWaveCaptureErrorReason values for
 * ErrorOccurred. IsRunning is a local flag that Start sets and that Stop or a failed Start clears;
 * the engine finishing does not clear it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.IO.Ports;

namespace CalraVia.IRSplit.Core.WaveCapture
{
    /// <summary>
    /// Implementation of IWavecaptureImpl class using the PelsaRio protocol.
    /// This is a singleton.
    /// </summary>
    internal class PelsarioWaveCaptureImpl : Singleton<PelsarioWaveCaptureImpl>, IWaveCaptureImpl
    {
        #region Private Fields

        /// <summary>
        /// Taken from the engine's static Instance property; this class only attaches and detaches
        /// its own handlers on it.
        /// </summary>
        private readonly WaveUploadEngine m_waveUploadEngine = WaveUploadEngine.Instance;
        private EventHandler<EventArgs<eWaveCaptureErrorReason>> m_errorOccurred;
        private bool m_isRunning;
        private EventHandler<EventArgs<OnOffSegmentList>> m_waveFormReceived;
        #endregion // Private Fields

        #region Private Ctors

        /// <summary>
        /// Private, so no other class can construct this type directly.
        /// </summary>
        private PelsarioWaveCaptureImpl()
        {
        }

        #endregion Private Ctors

        #region Private Methods

        /// <summary>
        /// Numbers each value by its position: the values 900, 450, 560 become the segments (0,
        /// 900), (1, 450), (2, 560). The sequence is enumerated twice, once by Count() to size the
        /// list and once by the loop.
        /// </summary>
        private void _Handle_WaveUploadEngine_DataReceived(object sender, EventArgs<IEnumerable<int>> e)
        {
            int counter = 0;
            List<OnOffSegment> onOffSegments = new List<OnOffSegment>(e.Value.Count());
            foreach (int segmentVal in e.Value)
            {
                onOffSegments.Add(new OnOffSegment(counter, segmentVal));
                counter++;
            }

            OnOffSegmentList oosl = new OnOffSegmentList(onOffSegments);
            if (m_waveFormReceived != null)
            {
                m_waveFormReceived(this, new EventArgs<OnOffSegmentList>(oosl));
            }
        }

        /// <summary>
        /// Only an Error result raises ErrorOccurred. An engine Timeout is reported as Timeout, and
        /// any other acquisition result is reported as Generic.
        /// </summary>
        private void _Handle_WaveUploadEngine_OperationCompleted(object sender, EventArgs<eOperationResult> e)
        {
            if (e.Value == eOperationResult.Error && m_errorOccurred != null)
            {                
                eAcquisitionResult acqRes = m_waveUploadEngine.AcquisitionResult;
                eWaveCaptureErrorReason reason = eWaveCaptureErrorReason.Generic;

                if (acqRes == eAcquisitionResult.Timeout)
                {
                    reason = eWaveCaptureErrorReason.Timeout;
                }

                EventArgs<eWaveCaptureErrorReason> ea = new EventArgs<eWaveCaptureErrorReason>(reason);
                m_errorOccurred(this, ea);
            }
        }


        #endregion // Private Methods

        #region IWaveCaptureImpl Implementation

        /// <summary>
        /// If subscribing or StartOperation throws, both handlers are removed again and the
        /// exception is swallowed, so callers can see the failure only through IsRunning being
        /// false.
        /// </summary>
        public void Start(string comPortName)
        {
            try
            {
                m_waveUploadEngine.DataReceived += _Handle_WaveUploadEngine_DataReceived;
                m_waveUploadEngine.OperationCompleted += _Handle_WaveUploadEngine_OperationCompleted;
                m_waveUploadEngine.StartOperation(comPortName, null);
                m_isRunning = true;
            }
            catch
            {
                m_waveUploadEngine.DataReceived -= _Handle_WaveUploadEngine_DataReceived;
                m_waveUploadEngine.OperationCompleted -= _Handle_WaveUploadEngine_OperationCompleted;
                m_isRunning = false;
            }
        }

        public void ReleaseResources()
        {           
            m_waveUploadEngine.ReleaseResources();
        }

        public bool IsRunning { get { return m_isRunning; } }

        /// <summary>
        /// Add and remove lock on this instance through MethodImplOptions.Synchronized, so
        /// concurrent subscription changes are serialized.
        /// </summary>
        public event EventHandler<EventArgs<OnOffSegmentList>> WaveFormReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_waveFormReceived += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_waveFormReceived -= value;
            }
        }  

        /// <summary>
        /// StopOperation is called only when the engine reports that it is running. The handlers
        /// are detached in every case, so a later Start does not attach them twice.
        /// </summary>
        public void Stop()
        {
            if (m_waveUploadEngine.IsRunning)
            {
                m_waveUploadEngine.StopOperation();
            }

            m_waveUploadEngine.OperationCompleted -= _Handle_WaveUploadEngine_OperationCompleted;
            m_waveUploadEngine.DataReceived -= _Handle_WaveUploadEngine_DataReceived;
            m_isRunning = false;
        }

        public event EventHandler<EventArgs<eWaveCaptureErrorReason>> ErrorOccurred
        {
            add
            {
                m_errorOccurred += value;
                // Checked after adding the handler: if two or more handlers are attached, the
                // postcondition check fails.
                Check.ValidatePostcondition(m_errorOccurred.GetInvocationList().Length < 2);
            }

            remove
            {
                m_errorOccurred -= value;
            }
        }

        #endregion
    }
}
