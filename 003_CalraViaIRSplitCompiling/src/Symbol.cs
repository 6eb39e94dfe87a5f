/*
 * An encoding symbol made of a slot index, the duration range it stands for and a representative
 * duration, which must lie inside that range. Equality, hash code and text depend only on the
 * duration converted to microseconds. Two symbols with different indexes or ranges are therefore
 * equal, and hash alike, when their microsecond durations match.
 */
using System;
using System.Linq;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;

namespace CalraVia.IRSplit.Compiling
{
    internal class Symbol
    {

        public Symbol(byte index, Range<TimeSpan> representedDurationRange, TimeSpan duration)
        {
            Check.ValidateNotNullPrecondition(representedDurationRange);
            Check.ValidatePrecondition(representedDurationRange.Contains(duration));

            m_index = index;
            m_representedDurationRange = representedDurationRange;
            m_duration = duration;
        }

        public Range<TimeSpan> RepresentedDurationRange
        {
            get { return m_representedDurationRange; }
        }

        public TimeSpan Duration
        {
            get { return m_duration; }
        }

        public byte Index
        {
            get { return m_index; }
        }

        #region Overrides

        public override bool Equals(object obj)
        {
            Symbol otherSymbol = obj as Symbol;
            bool equals = (otherSymbol != null);
            if (equals)
            {
                // Durations whose ToMicroSeconds results match compare equal even if the
                // underlying TimeSpan ticks differ.
                equals = otherSymbol.m_duration.ToMicroSeconds() == this.Duration.ToMicroSeconds();
            }
            return equals;
        }

        public override int GetHashCode()
        {
            return m_duration.ToMicroSeconds().GetHashCode();
        }

        public override string ToString()
        {
            return m_duration.ToMicroSeconds().ToString();
        }

        #endregion

        readonly byte m_index;
        readonly TimeSpan m_duration;
        readonly Range<TimeSpan> m_representedDurationRange;

    }
}
