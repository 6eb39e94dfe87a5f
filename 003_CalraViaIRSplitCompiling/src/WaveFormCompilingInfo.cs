/*
 * Pairs a waveform with its encoding description and precomputes the bytes its packed symbol
 * stream needs: segment count times symbol width in bits, rounded up to whole bytes.
 */
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Compiling
{
    internal class WaveFormCompilingInfo
    {
        public WaveFormCompilingInfo(WaveForm wave, IrEncodingDesc irEncDesc)
        {
            m_wave = wave;
            m_encodingDesc = irEncDesc;
            int numberOfSegments = m_wave.OnOffSegments.Count;
            int numberOfBits = numberOfSegments * m_encodingDesc.SymbolWidth;
            // Example: 10 segments at width 3 give 30 bits, and (30 + 7) / 8 = 4 bytes.
            m_numBytes = (numberOfBits + 7) / 8;
        }

        public int NumBytes { get { return m_numBytes; } }
        public IrEncodingDesc EncodingDesc { get { return m_encodingDesc; } }
        public WaveForm WaveForm { get { return m_wave; } }

        private readonly IrEncodingDesc m_encodingDesc;
        private readonly WaveForm       m_wave;
        private readonly int            m_numBytes;
    }
}
