/*
 * Capture failure reasons; timer expiry in the service reports Timeout.
 */
namespace CalraVia.IRSplit.Core.WaveCapture
{
    public enum eWaveCaptureErrorReason
    {
        Generic,
        Timeout
    }
}
