/*
 * Builds a message carrying one IR stream chunk of at most 71 bytes. Its FieldPD header holds the
 * frame counter and the chunk length.
 */
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Common.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
  public class IrStreamTransferMessage : Message
  {
    public const int k_maxDataBlockSize = 71;

    public const byte k_fieldFc   = 179;
    public const byte k_fieldPd0  = 21;

    readonly UInt16     m_numOfMissingFrames;

    internal IrStreamTransferMessage(UInt16 numOfMissingFrames, IEnumerable<byte> dataBlock)
    {
      Check.ValidateNotNullPrecondition(dataBlock);
      Check.ValidatePrecondition(dataBlock.Count() <= k_maxDataBlockSize);

      m_numOfMissingFrames  = numOfMissingFrames;

      // Taking index 1 and then index 0 of BitConverter output gives the high byte, then the low
      // byte, on a little-endian host. For example, 300 (0x012C) becomes 1, 44, and a 71-byte
      // chunk gives 0, 71.
      var msb1    = BitConverter.GetBytes(numOfMissingFrames)[1];
      var msb2    = BitConverter.GetBytes(numOfMissingFrames)[0];
      var size1   = BitConverter.GetBytes((UInt16)dataBlock.Count())[1];
      var size2   = BitConverter.GetBytes((UInt16)dataBlock.Count())[0];

      FieldFT     = 125;
      FieldFC     = new byte[]{ IrStreamTransferMessage.k_fieldFc };
      FieldPD     = new byte[]{ IrStreamTransferMessage.k_fieldPd0, msb1, msb2, size1, size2 };
      FieldINFO   = dataBlock.ToArray();

      CalculateFCS();
    }

    public new string  ToString()
    {
      return "IrStream Transfer #" + m_numOfMissingFrames;
    }
  }
}
