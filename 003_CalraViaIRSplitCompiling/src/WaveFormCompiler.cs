/*
 * Encodes waveforms against one shared symbol alphabet. Compile has SymbolsHelper derive symbols
 * from all waveforms, then builds a single encoding description and its chunk. It then emits one
 * chunk per waveform holding a placeholder encoding index, the waveform id, the segment count, a
 * compression flag and a bit-packed stream of symbol indexes. Each stream is run-length compressed
 * only when that makes it shorter. Compile must run before either getter. A second call appends
 * further waveform chunks and replaces the encoding chunk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Common.Diagnostics;
using System.Collections;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Common.IO.Compression;

namespace CalraVia.IRSplit.Compiling
{
    internal class WaveFormCompiler
    {

        readonly List<WaveFormChunk> m_waveFormChunks;
        private IrEncodingDesc m_irEncodingDesc;
        private IrEncodingDescChunk m_irEncodingDescChunk;

        public WaveFormCompiler()
        {
            m_waveFormChunks = new List<WaveFormChunk>();
        }

        public void Compile(IEnumerable<WaveForm> waveForms, int segmentClusterPercentageThreshold)
        {
            Check.ValidateNotNullPrecondition(waveForms);
            var symbolsHelper = new SymbolsHelper(waveForms, segmentClusterPercentageThreshold);
            symbolsHelper.GenerateSymbols();
            // First throws if waveForms is empty, and the first waveform's carrier frequency is
            // used for all of them.
            var carrierFrequency = waveForms.First().CarrierFrequency;
            m_irEncodingDesc = new IrEncodingDesc(symbolsHelper.SymbolWidth, symbolsHelper.SymbolCount, carrierFrequency, symbolsHelper.Symbols);
            m_irEncodingDescChunk = _CompileIrEncodingDesc(m_irEncodingDesc);

            WaveFormCompilingInfo compilingInfo;
            foreach (var waveForm in waveForms)
            {
                compilingInfo = new WaveFormCompilingInfo(waveForm, m_irEncodingDesc);
                m_waveFormChunks.Add(_CompileWaveForm(compilingInfo, m_irEncodingDescChunk));
            }
        }

        public ReadOnlyCollection<WaveFormChunk> GetWaveFormChunks()
        {
            return new ReadOnlyCollection<WaveFormChunk>(this.m_waveFormChunks);
        }

        public ReadOnlyCollection<IrEncodingDescChunk> GetIrEncodingDescChunks()
        {
            var chunkList = new List<IrEncodingDescChunk>() { m_irEncodingDescChunk };
            return new ReadOnlyCollection<IrEncodingDescChunk>(chunkList);
        }

        private IrEncodingDescChunk _CompileIrEncodingDesc(IrEncodingDesc irEncodingDesc)
        {
            var irEncodingDescChunk = new IrEncodingDescChunk(irEncodingDesc);
            irEncodingDescChunk.Add("Symbol width", irEncodingDesc.SymbolWidth);
            irEncodingDescChunk.Add("Symbol count", irEncodingDesc.SymbolCount);
            // Example: a frequency of 38000 is stored as 3800.
            irEncodingDescChunk.Add("Carrier Frequency", (ushort)(irEncodingDesc.CarrierFrequency / 10)); // div 10 to fit in 16 bit

            var byteList = new List<byte>();
            foreach (var symbol in irEncodingDesc.Symbols)
            {
                var symbolMicros = symbol.Duration.ToMicroSeconds();
                // Rounds to the nearest 10 µs unit: 562 µs gives (562 + 5) / 10 = 56, and 565
                // gives 57.
                ushort scaled = (ushort)((symbolMicros + 5) / 10);
                byteList.AddRange(BitConverter.GetBytes(scaled));
            }
            irEncodingDescChunk.Add("Symbols", byteList);

            return irEncodingDescChunk;
        }

        private WaveFormChunk _CompileWaveForm(WaveFormCompilingInfo wfCompilingInfo, IrEncodingDescChunk irEncodingChunk)
        {
            var wfChunk = new WaveFormChunk(wfCompilingInfo.WaveForm, irEncodingChunk);
            // Placeholder that WaveFormChunk.UpdateReferences overwrites during Memory.EndEdit.
            wfChunk.Add("Encoding Index", 0xFFFFFFFF);
            wfChunk.Add("Wave ID", (uint)wfCompilingInfo.WaveForm.Id);
            wfChunk.Add("Symbol Count", (ushort)wfCompilingInfo.WaveForm.OnOffSegments.Count);

            //compress
            var packedStream = _CompilePackedStream(wfCompilingInfo);
            var compressedPackedStream = RunLengthCompressor.Compress(packedStream);

            // On a tie the uncompressed stream is kept.
            if (compressedPackedStream.Length < packedStream.Length)
            {
                wfChunk.Add("Compression", (byte)eCompressionMode.RunLength);
                wfChunk.Add("Packed Stream", compressedPackedStream);
            }
            else
            {
                wfChunk.Add("Compression", (byte)eCompressionMode.None);
                wfChunk.Add("Packed Stream", packedStream);
            }

            return wfChunk;
        }

        /// <summary>
        /// Writes each segment's symbol index in symbolWidth bits, least significant bit first,
        /// filling each byte from bit 0 upward. With width 3 and indexes 5 then 2, bits 0–2 are 1,
        /// 0, 1 and bits 3–5 are 0, 1, 0, giving one final byte of 0x15.
        /// </summary>
        private byte[] _CompilePackedStream(WaveFormCompilingInfo wfCompilingInfo)
        {
            var stream = new List<byte>(wfCompilingInfo.NumBytes);
            int byteCursor = 0;
            byte symbolWidth = wfCompilingInfo.EncodingDesc.SymbolWidth;
            int currentByte = 0;
            int segmentIndex = 0;
            foreach (var segment in wfCompilingInfo.WaveForm.OnOffSegments)
            {
                // Only the low symbolWidth bits of the index are written.
                byte symbolIndex = wfCompilingInfo.EncodingDesc.GetSymbolIndex(segment);
                for (int i = 0; i < symbolWidth; i++)
                {
                    int mask = 1 << i;
                    int bit = (symbolIndex & mask) >> i;
                    // The shift comes from the absolute bit position modulo 8, which stays in step
                    // with byteCursor because both count the same bits.
                    int shift = ((i + (segmentIndex * symbolWidth)) % 8);
                    currentByte = currentByte | (bit << shift);
                    byteCursor++;
                    if (byteCursor % 8 == 0)
                    {
                        stream.Add((byte)currentByte);
                        currentByte = 0;
                        byteCursor = 0;
                    }
                }
                segmentIndex++;
            }
            // Flushes a trailing partial byte: 3 segments at width 3 make 9 bits, so 2 bytes,
            // matching NumBytes.
            if (segmentIndex * symbolWidth % 8 != 0)
            {
                stream.Add((byte)currentByte);
            }

            return stream.ToArray();
        }

        /// <summary>
        /// The value written as the chunk's Compression byte.
        /// </summary>
        enum eCompressionMode : byte
        {
            None = 0,
            RunLength = 1
        }
    }
}
