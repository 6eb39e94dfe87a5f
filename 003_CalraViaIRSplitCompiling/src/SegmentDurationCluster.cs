/*
 * A duration range that collects the on/off segments falling inside it and counts how often each
 * exact duration occurs. From those counts it derives a weighted mean in whole microseconds.
 * Segments may be added only while the cluster is writable. CalculateAverage has the same
 * precondition, so the average has to be computed before MarkAsReadOnly is called.
 */
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Entities;
using System;
using System.Collections.Generic;

namespace CalraVia.IRSplit.Compiling
{
    internal class SegmentDurationCluster : Range<TimeSpan>
    {
        internal SegmentDurationCluster(TimeSpan lowerBound, TimeSpan upperBound)
            : base(lowerBound, upperBound)
        {
        }

        internal TimeSpan AverageDuration
        {
            get { return m_averageDuration; }
        }

        internal void AddSegmentInstance(OnOffSegment segment)
        {
            Check.ValidatePrecondition(!m_isReadOnly);
            Check.ValidateNotNullPrecondition(segment);
            // Rejecting durations outside the range is what lets CalculateAverage expect its
            // result to lie inside the range.
            Check.ValidatePrecondition(base.Contains(segment.Duration));
            m_instanceCount++;
            if (!m_instanceCountMap.ContainsKey(segment.Duration))
            {
                m_instanceCountMap.Add(segment.Duration, 0);
            }
            int newCount = m_instanceCountMap[segment.Duration];
            newCount++;
            m_instanceCountMap[segment.Duration] = newCount;
        }

        internal bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }

        internal void MarkAsReadOnly()
        {
            m_isReadOnly = true;
        }

        internal void CalculateAverage()
        {
            Check.ValidatePrecondition(!m_isReadOnly);
            // Example: three segments of 500 µs and one of 600 µs give (1500 + 600) / 4 = 525 µs.
            // Integer division truncates, so 500 and 501 give 500. With no segments added,
            // m_instanceCount is 0 and the division throws DivideByZeroException.
            int sumOfAllDurations = 0;
            foreach (var pair in m_instanceCountMap)
            {
                int duration = pair.Key.ToMicroSeconds();
                sumOfAllDurations += duration * pair.Value;
            }
            m_averageDuration = (sumOfAllDurations / m_instanceCount).FromMicroseconds();
            Check.ValidatePostcondition(base.Contains(m_averageDuration));
        }

        private bool m_isReadOnly;
        private TimeSpan m_averageDuration;
        private int m_instanceCount;
        private readonly Dictionary<TimeSpan, int> m_instanceCountMap = new Dictionary<TimeSpan, int>();
    }
}
