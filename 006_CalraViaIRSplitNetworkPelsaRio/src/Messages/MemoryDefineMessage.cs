/*
 * Builds a memory-define frame whose INFO field is the requested size as four bytes in host byte
 * order, then computes its checksum.
 */
using System;
using Nit.Pelsario.Comm.Command;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
    internal class MemoryDefineMessage : Message
    {
        internal MemoryDefineMessage(uint memorySize)
        {
            FieldFT = 0x7D;
            FieldFC = new byte[] {0x23};
            FieldPD = new byte[] {0x04};
            FieldINFO = BitConverter.GetBytes(memorySize);
            CalculateFCS();
        }

        public String ToString()
        {
            return ("Memory Define");
        }
    }
}
