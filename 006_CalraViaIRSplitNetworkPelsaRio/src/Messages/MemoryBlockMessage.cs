/*
 * Builds one database block message. FieldINFO is the block index's two bytes followed by up to 64
 * data bytes, and the last FieldPD byte is that total length.
 */
using Nit.Pelsario.Comm.Command;
using System.Collections.Generic;
using CalraVia.IRSplit.Common.Diagnostics;
using System.Linq;
using System;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
	class MemoryBlockMessage : Message
	{
    internal const int k_maxBlockSize = 64;

    readonly short m_blockIndex;
    
    internal MemoryBlockMessage(short blockIndex, IEnumerable<byte> dataBlock)
    {
      Check.ValidateNotNullPrecondition(dataBlock);
      Check.ValidatePrecondition(blockIndex >= 0);
      Check.ValidatePrecondition(dataBlock.Count() <= k_maxBlockSize);

      m_blockIndex = blockIndex;

      var info = BitConverter.GetBytes(blockIndex).Concat(dataBlock).ToArray();

      FieldFT    = 125;
      FieldFC    = new byte[]{ 34 };
      // Example: block 3 with 64 data bytes gives a 66-byte INFO and PD of 5, 0, 66.
      FieldPD    = new byte[]{ 5, 0, (byte) info.Length };
      FieldINFO  = info;

      CalculateFCS();
    }

    public new string ToString()
    {
      return "Memory Block #" + m_blockIndex;
    }
  }
}
