using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.Resx;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Sends a wave to the device on the PelsaRio port, which then plays it back, and shows the
    /// progress. StartPlayBack is called before the dialog is shown.
    /// </summary>
    internal class WavePlayBackDialog : OperationProgressDialog
    {
        internal WavePlayBackDialog()
            : base(WavePlayBackEngine.Instance, "Test command", Texts.msgWavePlayBackInProgress,
                   Texts.msgWavePlayBackOk, Texts.msgWavePlayBackFailed)
        {
        }

        /// <summary>
        /// Starts the playback of the wave's durations. Returns false when it cannot start.
        /// </summary>
        public bool StartPlayBack(WaveForm waveForm)
        {
            return _StartOperation(waveForm.OnOffSegments.GetDurations());
        }
    }
}
