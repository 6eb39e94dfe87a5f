/*
 * Builds the start-wave-capture frame with an empty parameter field and no INFO assignment, then
 * computes its checksum.
 */
using Nit.Pelsario.Comm.Command;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
    internal class StartWaveCaptureMessage : Message
    {
        internal StartWaveCaptureMessage()
        {
            FieldFT = 0x7D;
            FieldFC = new byte[] { 0x20 };
            FieldPD = new byte[] { };
            CalculateFCS();
        }

        public string ToString()
        {
            return "Start Wave Capture";
        }
    }
}
