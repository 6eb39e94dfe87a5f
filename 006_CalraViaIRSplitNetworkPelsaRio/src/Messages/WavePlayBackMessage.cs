/*
 * Builds a fixed-content message. Its INFO is the two bytes of the carrier constant 3800 in host
 * byte order, which is 216 then 14 on a little-endian host.
 */
using Nit.Pelsario.Comm.Command;
using System;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
  class WavePlayBackMessage : Message
  {
    const ushort  k_carrierFreq   = 3800;

    public const byte  k_fieldFt   = 125;
    public const byte  k_fieldFc   = 176;
    public const byte  k_fieldPd   = 2;
    
    internal WavePlayBackMessage()
    {
      FieldFT   = WavePlayBackMessage.k_fieldFt;
      FieldFC   = new byte[]{ WavePlayBackMessage.k_fieldFc };
      FieldPD   = new byte[]{ WavePlayBackMessage.k_fieldPd };
      FieldINFO = BitConverter.GetBytes(k_carrierFreq);

      CalculateFCS();
    }

    public new string ToString()
    {
      return "Wave PlayBack";
    }
  }
}
