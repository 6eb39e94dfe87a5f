/*
 * Contract for a wave capture backend: WaveCaptureService starts and stops one by port name and
 * relays its waveform and error events.
 */
using System;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.WaveCapture
{
    internal interface IWaveCaptureImpl
    {
        void Start(string comPortName);
        void Stop();
        void ReleaseResources();
        bool IsRunning { get; }
        event EventHandler<EventArgs<OnOffSegmentList>> WaveFormReceived;
        event EventHandler<EventArgs<eWaveCaptureErrorReason>> ErrorOccurred;
    }
}
