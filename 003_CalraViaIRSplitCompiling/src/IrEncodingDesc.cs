/*
 * Describes how waveform segments are encoded as symbols: the bits per symbol, the symbol count,
 * the carrier frequency and a set of symbols, each covering a range of durations. GetSymbolIndex
 * maps a segment to the first symbol whose range holds its duration. Union merges two descriptors
 * that share a carrier frequency into one with the combined symbols and a recomputed width and
 * count. Equals and GetHashCode compare descriptors by carrier, width, count and symbol contents
 * rather than by reference.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalraVia.IRSplit.Common.Collections;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Compiling
{
    /// <summary>
    /// definisce la codifica della parte sinistra di un waveform (On) come 
    /// numero di bit per codificare un simbolo, numero di simboli, set di simboli e carrier frequency
    /// definisce la codifica di un waveform di tipo scenario
    /// </summary>
    internal class IrEncodingDesc
    {
        private byte m_symbolWidth = 0;
        private byte m_symbolCount = 0;
        private ushort m_carrierFrequency = 0;
        private Set<Symbol> m_symbols;

        public IrEncodingDesc(byte symbolWidth, byte symbolCount, ushort carrierFrequency, IEnumerable<Symbol> symbolSet)
        {
            m_symbolWidth = symbolWidth;
            m_symbolCount = symbolCount;
            m_carrierFrequency = carrierFrequency;
            m_symbols = new Set<Symbol>(symbolSet);
        }

        public IrEncodingDesc(IrEncodingDesc copy)
        {
            m_symbolWidth = copy.m_symbolWidth;
            m_symbolCount = copy.m_symbolCount;
            m_carrierFrequency = copy.m_carrierFrequency;
            m_symbols = new Set<Symbol>(copy.m_symbols);
        }

        public byte SymbolWidth
        {
            get { return m_symbolWidth; }
        }

        public byte SymbolCount
        {
            get { return m_symbolCount; }
        }

        public ushort CarrierFrequency
        {
            get { return m_carrierFrequency; }
        }

        public IEnumerable<Symbol> Symbols
        {
            get { return m_symbols; }
        }

        public byte GetSymbolIndex(OnOffSegment segment)
        {
            // LINQ First throws InvalidOperationException when no symbol range contains the
            // duration, so every segment being encoded must fall inside some symbol's range.
            var found = m_symbols.First(symbol => symbol.RepresentedDurationRange.Contains(segment.Duration));
            return found.Index;
        }

        internal IrEncodingDesc Union(IrEncodingDesc other)
        {
            Check.ValidateNotNullPrecondition(other);
            // Descriptors with different carrier frequencies cannot be merged; the precondition
            // check rejects them before any symbols are combined.
            Check.ValidatePrecondition(CarrierFrequency == other.CarrierFrequency);
            // all'interno di un desc tutti i simboli sono uguali
            Set<Symbol> symbols = m_symbols.Union(other.m_symbols);

            // The count is taken from the merged set, so symbols shared by both inputs are counted
            // once.
            byte symbolCount = (byte)symbols.Count;
            // Uses Round where SymbolsHelper uses Ceiling. For 3 symbols: Round(log2(2) + 0.5) =
            // Round(1.5) = 2 (away from zero), matching Ceiling. For 5: Round(2.5) = 3, as Ceiling
            // gives 3.
            byte symbolWidth = (byte)Math.Round((Math.Log((symbolCount - 1), 2) + 0.5), MidpointRounding.AwayFromZero);

            return (new IrEncodingDesc(symbolWidth, symbolCount, CarrierFrequency, symbols));
        }

        /// <summary>
        /// Same merge as the instance Union, but both arguments are checked for null and the
        /// carrier is taken from the first.
        /// </summary>
        internal static IrEncodingDesc Union(IrEncodingDesc first, IrEncodingDesc second)
        {
            Check.ValidateNotNullPrecondition(first);
            Check.ValidateNotNullPrecondition(second);
            Check.ValidatePrecondition(first.CarrierFrequency == second.CarrierFrequency);
            // all'interno di un desc tutti i simboli sono uguali
            Set<Symbol> symbols = first.m_symbols.Union(second.m_symbols);

            byte symbolCount = (byte) symbols.Count;
            // For 2 symbols: Log2(1) = 0, plus 0.5 gives 0.5, which rounds away from zero to a
            // width of 1.
            byte symbolWidth = (byte) Math.Round((Math.Log(( symbolCount- 1), 2) + 0.5), MidpointRounding.AwayFromZero);

            return (new IrEncodingDesc(symbolWidth, symbolCount, first.CarrierFrequency, symbols));
        }

        /// <summary>
        /// A null argument or an object of another type gives false. Otherwise the carrier, width
        /// and count must match and the symbol sets must pass IsEqualTo.
        /// </summary>
        public override bool Equals(object obj)
        {
            IrEncodingDesc oTester = obj as IrEncodingDesc;
            bool result = (oTester != null);
            if (result)
            {
                result =
                    (m_carrierFrequency == oTester.m_carrierFrequency)
                    && (m_symbolWidth == oTester.m_symbolWidth)
                    && (m_symbolCount == oTester.m_symbolCount)
                    && m_symbols.IsEqualTo(oTester.m_symbols);
            }

            return result;
        }

        public override int GetHashCode()
        {
            // Symbol durations in microseconds are concatenated as text in the set's enumeration
            // order, then hashed and XORed with the scalar fields.
            StringBuilder sb = new StringBuilder();
            foreach (Symbol symbol in m_symbols)
            {
                sb.Append(symbol.Duration.ToMicroSeconds());
            }

            int hashCode =
                m_carrierFrequency.GetHashCode()
                ^ m_symbolWidth.GetHashCode()
                ^ m_symbolCount.GetHashCode()
                ^ sb.ToString().GetHashCode();

            return hashCode;
        }

        public override string ToString()
        {
            // For example, width 2, count 3 and 38000 Hz start the text as "2 bit - 3 # - 38000 Hz
            // [ ", followed by each symbol's duration in microseconds and a closing "]".
            string result = m_symbolWidth + " bit - " + m_symbolCount + " # - " + m_carrierFrequency + " Hz [ ";
            foreach (Symbol symbol in m_symbols)
            {
                result += symbol.Duration.ToMicroSeconds() + " ";
            }
            result += "]";
            return result;
        }
    }
}
