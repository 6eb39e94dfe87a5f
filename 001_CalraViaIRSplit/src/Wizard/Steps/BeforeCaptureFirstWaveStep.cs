namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// First step of the single capture wizard: tells the user how to send the first wave. The
    /// capture starts when the user presses Next.
    /// </summary>
    internal class BeforeCaptureFirstWaveStep : BeforeCaptureWaveStep
    {
        public BeforeCaptureFirstWaveStep()
            : base("Capture a new wave",
                   "Point the remote control at the capture device and press Next; then press the key of the command to capture.")
        {
        }
    }
}
