using System;

namespace CalraVia.IRSplit.Common
{
    /// <summary>
    /// Closed interval [lowerBound, upperBound]: both ends belong to the range.
    /// </summary>
    public class Range<T> where T : IComparable<T>
    {
        public Range(T lowerBound, T upperBound)
        {
            m_lowerBound = lowerBound;
            m_upperBound = upperBound;
        }

        public bool Contains(T value)
        {
            return value.CompareTo(m_lowerBound) >= 0 && value.CompareTo(m_upperBound) <= 0;
        }

        readonly T m_lowerBound;
        readonly T m_upperBound;
    }
}
