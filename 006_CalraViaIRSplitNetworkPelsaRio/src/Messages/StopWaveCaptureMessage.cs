/*
 * Builds the stop-wave-capture frame: a frame type, one function code byte and an empty payload,
 * with its checksum computed in the constructor so it is ready to send.
 */
using Nit.Pelsario.Comm.Command;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
    class StopWaveCaptureMessage : Message
    {
        internal StopWaveCaptureMessage()
        {
            FieldFT = 0x7D;
            FieldFC = new byte[] { 0x21 };
            FieldPD = new byte[] { };
                
            CalculateFCS();
        }


        public string ToString()
        {
            return "Stop Wave Capture";
        }
    }
}
