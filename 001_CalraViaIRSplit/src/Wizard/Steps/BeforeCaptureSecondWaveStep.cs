namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// Step shown after the first capture: asks the user to send the same wave again, so the two
    /// captures can be compared. The capture starts when the user presses Next.
    /// </summary>
    internal class BeforeCaptureSecondWaveStep : BeforeCaptureWaveStep
    {
        public BeforeCaptureSecondWaveStep()
            : base("Capture the same wave again",
                   "The first wave has been captured. Press Next, then press the same key of the remote control again, so that the two captures can be compared.")
        {
        }
    }
}
