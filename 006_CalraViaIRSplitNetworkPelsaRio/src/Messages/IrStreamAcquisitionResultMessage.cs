/*
 * Frame that carries an IR stream acquisition result as a two-byte payload, with its checksum
 * computed in the constructor, and a parser that reads the same two bytes back as an
 * eAcquisitionResult.
 */
using System;
using Nit.Pelsario.Comm.Command;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
    class IrStreamAcquisitionResultMessage : Message
    {
        const ushort k_carrierFreq = 3800;

        internal IrStreamAcquisitionResultMessage(ushort acquisitionResult)
        {
            FieldFT = 0x7F;
            FieldFC = new byte[] { 0xB3 };
            FieldPD = new byte[] { 0x02 };
            // BitConverter writes the value in the machine's byte order.
            FieldINFO = BitConverter.GetBytes(acquisitionResult);
                
            CalculateFCS();
        }

        internal static eAcquisitionResult ParseAcquisitionResult(IMessage message)
        {
            var value = BitConverter.ToUInt16(message.FieldINFO, 0);
            // Every value from 101 up counts as Ok, so 150 reads as Ok while 3 is cast to whatever
            // enum member has that value.
            if (value >= 101)
                return eAcquisitionResult.Ok;
            return (eAcquisitionResult)value;
        }

        public string ToString()
        {
            return "IrStream Acquisition Result";
        }
    }
}
