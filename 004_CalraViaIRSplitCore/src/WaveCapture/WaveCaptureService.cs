/*
 * Runs one wave capture at a time over a backend chosen from the settings, adding a timeout. Start
 * subscribes to the backend's events, starts it and arms the timer. Whichever comes first, a
 * waveform, a backend error or the timer expiring, disarms the timer and is relayed to the
 * service's own events; expiry also stops the backend and reports Timeout. IsRunning stays true
 * until Stop, which detaches the handlers and is needed before the next Start.
 */
using System;
using System.Timers;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.WaveCapture
{
    public class WaveCaptureService : Singleton<WaveCaptureService>
    {
        private EventHandler<EventArgs<eWaveCaptureErrorReason>> m_errorOccurred;
        private bool m_isRunning;
        private readonly object m_locker = new object();
        /// <summary>
        /// The interval is read from WaveCaptureTimeout once, when the singleton is built, so later
        /// changes to the setting do not alter it.
        /// </summary>
        private readonly System.Timers.Timer m_timer = new System.Timers.Timer(Singleton<AppSettings>.Instance.WaveCaptureTimeout);

        private WaveCaptureService()
        {
            m_timer.Elapsed += _Handle_Timer_Elapsed;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so Timeout is raised off the caller's thread. Disabling
        /// the timer keeps it from repeating.
        /// </summary>
        private void _Handle_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _WaveCaptureImpl.Stop();
            m_timer.Enabled = false;
            if (m_errorOccurred != null)
                m_errorOccurred(this, new EventArgs<eWaveCaptureErrorReason>(eWaveCaptureErrorReason.Timeout));
        }

        /// <summary>
        /// Disarms the timer so the countdown ends once a waveform arrives, then re-raises the
        /// event with the service as sender.
        /// </summary>
        private void _Handle_WaveCaptureImpl_WaveFormReceived(object sender, EventArgs<OnOffSegmentList> e)
        {
            m_timer.Enabled = false;
            if (WaveFormReceived != null)
                WaveFormReceived(this, e);
        }

        private void _Handle_WaveCaptureImpl_ErrorOccurred(object sender, EventArgs<eWaveCaptureErrorReason> e)
        {
            m_timer.Enabled = false;
            if (m_errorOccurred != null)
                m_errorOccurred(this, e);
        }

        /// <summary>
        /// Read on every access, so Start, Stop and ReleaseResources reach whichever backend the
        /// setting names at that moment.
        /// </summary>
        private IWaveCaptureImpl _WaveCaptureImpl
        {
            get
            {
                // Any source other than Pelsario, including File, falls back to the serial-port
                // backend.
                if (Singleton<AppSettings>.Instance.WaveCaptureSource == eWaveCaptureSource.Pelsario)
                    return Singleton<PelsarioWaveCaptureImpl>.Instance;
                return Singleton<SerialPortWaveCaptureImpl>.Instance;
            }
        }

        //*********************************************************************
        //  INTERFACE
        //*********************************************************************
        public bool IsRunning
        {
            get { return m_isRunning; }
        }

        public void Start(string comPortName)
        {
            Check.ValidateNotNullPrecondition(comPortName);
            Check.ValidatePrecondition(!IsRunning);

            lock (m_locker)
            {
                _WaveCaptureImpl.WaveFormReceived += _Handle_WaveCaptureImpl_WaveFormReceived;
                _WaveCaptureImpl.ErrorOccurred += _Handle_WaveCaptureImpl_ErrorOccurred;
                _WaveCaptureImpl.Start(comPortName);
                m_timer.Enabled = true;
                m_isRunning = true;
            }
        }

        public void Stop()
        {
            Check.ValidatePrecondition(m_isRunning);

            lock (m_locker)
            {
                // The backend is stopped only if it reports running, since after a timeout the
                // timer handler has already stopped it.
                if (_WaveCaptureImpl.IsRunning)
                    _WaveCaptureImpl.Stop();
                _WaveCaptureImpl.WaveFormReceived -= _Handle_WaveCaptureImpl_WaveFormReceived;
                _WaveCaptureImpl.ErrorOccurred -= _Handle_WaveCaptureImpl_ErrorOccurred;
                m_timer.Enabled = false;
                m_isRunning = false;
            }
        }

        public void ReleaseResources()
        {
            _WaveCaptureImpl.ReleaseResources();
        }

        public event EventHandler<EventArgs<OnOffSegmentList>> WaveFormReceived;

        /// <summary>
        /// Accepts a single subscriber: after the handler is combined, the postcondition checks
        /// that fewer than two handlers are attached. WaveFormReceived has no such limit.
        /// </summary>
        public event EventHandler<EventArgs<eWaveCaptureErrorReason>> ErrorOccurred
        {
            add
            {
                m_errorOccurred += value;
                Check.ValidatePostcondition(m_errorOccurred.GetInvocationList().Length < 2);
            }
            remove { m_errorOccurred -= value; }
        }
    }
}
