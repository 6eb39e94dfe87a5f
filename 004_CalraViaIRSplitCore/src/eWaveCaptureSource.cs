namespace CalraVia.IRSplit.Core
{
    /// <summary>
    /// File has no dedicated backend in WaveCaptureService.
    /// </summary>
    public enum eWaveCaptureSource
    {
        File,
        SerialPort,
        Pelsario,
        // No source chosen; the multi capture refuses to start with it.
        None
    }
}
