/*
 * Builds one transfer-back frame carrying at most 68 data bytes together with a missing-frame
 * counter and the block length, and computes the checksum only after every field is filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using Nit.Pelsario.Comm.Command;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
    internal class IrStreamTransferBackMessage : Message
    {
        public const int k_maxDataBlockSize = 68;

        public const byte k_fieldFt = 0x7F;
        public const byte k_fieldFc = 0xB1;
        public const byte k_fieldPd0 = 21;

        private readonly ushort m_numOfMissingFrames;

        internal IrStreamTransferBackMessage(ushort numOfMissingFrames, IEnumerable<byte> dataBlock)
        {
            Check.ValidateNotNullPrecondition(dataBlock);
            Check.ValidatePrecondition(dataBlock.Count() <= k_maxDataBlockSize);
            m_numOfMissingFrames = numOfMissingFrames;
            FieldFT = k_fieldFt;
            FieldFC = new byte[] {k_fieldFc};

            ushort length = (ushort) dataBlock.Count();
            // BitConverter yields host byte order, so on a little-endian host index 1 is the high
            // byte: 300 missing frames (0x012C) give pd1 0x01 and pd2 0x2C, and a 68-byte block
            // gives pd3 0x00 and pd4 0x44.
            byte pd1 = BitConverter.GetBytes(numOfMissingFrames)[1];
            byte pd2 = BitConverter.GetBytes(numOfMissingFrames)[0];
            byte pd3 = BitConverter.GetBytes(length)[1];
            byte pd4 = BitConverter.GetBytes(length)[0];
            FieldPD = new byte[] {k_fieldPd0, pd1, pd2, pd3, pd4};
            FieldINFO = dataBlock.ToArray();

            CalculateFCS();
        }

        public String ToString()
        {
            return "IrStream TransferBack #" + m_numOfMissingFrames;
        }
    }
}
