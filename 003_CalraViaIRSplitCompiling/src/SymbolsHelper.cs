using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalraVia.IRSplit.Common.Collections;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Compiling
{
    /// <summary>
    /// Groups all distinct segment durations across every waveform into clusters of nearby values,
    /// then assigns one symbol index to each cluster.
    /// </summary>
    internal class SymbolsHelper
    {
        private readonly List<WaveForm> m_waves;
        private readonly List<SegmentDurationCluster> m_clusters = new List<SegmentDurationCluster>();
        private readonly List<Symbol> m_symbols = new List<Symbol>();
        /// <summary>
        /// Stored as a fraction: a threshold of 20 becomes 0.2, so neighbours more than 20% apart
        /// start a new cluster.
        /// </summary>
        private readonly double m_segmentClusterPercentageThreshold;
        private bool m_executed;
        private byte m_symbolCount;
        private byte m_symbolWidth;

        internal SymbolsHelper(IEnumerable<WaveForm> waves, int segmentClusterPercentageThreshold)
        {
            m_segmentClusterPercentageThreshold = segmentClusterPercentageThreshold / 100d;
            m_waves = new List<WaveForm>(waves);
        }

        private void _CreateSymbols()
        {
            m_symbols.Clear();
            byte index = 0;
            foreach (SegmentDurationCluster cluster in m_clusters)
            {
                Symbol symbol = new Symbol(index, cluster, cluster.AverageDuration);
                m_symbols.Add(symbol);
                ++index;
            }
            m_symbolCount = (byte)m_symbols.Count;
            // Bits needed per symbol: 4 symbols gives ceil(log2(3) + 0.5) = ceil(2.08) = 3. A
            // single symbol is treated like two, so it gets a width of 1.
            m_symbolWidth = (byte)(Math.Ceiling(Math.Log(Math.Max(m_symbolCount - 1, 1), 2) + 0.5));
        }

        /// <summary>
        /// Use spanning tree algrithm
        /// </summary>
        private void _CalculateClusters()
        {
            // Get all distinct duration in Onff segments ordered by ascending
            var durations = _GetSortedDurations();

            // Walks the sorted durations, closing a cluster whenever the relative gap to the next
            // value exceeds the threshold. Example with a 20% threshold: 500, 550, 1600 gives the
            // clusters [500-550] and [1600-1600].
            m_clusters.Clear();
            TimeSpan? lowerBoundaryOfCurrentCluster = null;
            int lastDurationIndex = durations.Count - 1;
            // Fewer than two distinct durations means the loop never runs, so a single duration
            // gets its own cluster here.
            if (durations.Count == 1)
            {
                m_clusters.Add(new SegmentDurationCluster(durations[0], durations[0]));
            }
            for (int durationIndex = 0; durationIndex < lastDurationIndex; durationIndex++)
            {
                if (lowerBoundaryOfCurrentCluster == null)
                {
                    lowerBoundaryOfCurrentCluster = durations[durationIndex];
                }

                var gap = _CalculatePercentageGap(durations[durationIndex], durations[durationIndex + 1]);
                if (gap > m_segmentClusterPercentageThreshold)
                    // Create a cluster from current duration till the preceding
                {
                    m_clusters.Add(new SegmentDurationCluster(lowerBoundaryOfCurrentCluster.Value, durations[durationIndex]));
                    lowerBoundaryOfCurrentCluster = null;
                }

                // On the last pair, the final duration is closed into either its own cluster or
                // the cluster that is still open, so every duration ends up covered.
                if (durationIndex == lastDurationIndex - 1)
                {
                    if (lowerBoundaryOfCurrentCluster == null)
                    {
                        m_clusters.Add(new SegmentDurationCluster(durations[lastDurationIndex], durations[lastDurationIndex]));
                    }
                    else
                    {
                        m_clusters.Add(new SegmentDurationCluster(lowerBoundaryOfCurrentCluster.Value, durations[lastDurationIndex]));
                    }
                }
            }
        }

        private double _CalculatePercentageGap(TimeSpan x, TimeSpan y)
        {
            double lesser = Math.Min(x.ToMicroSeconds(), y.ToMicroSeconds());
            double bigger = Math.Max(x.ToMicroSeconds(), y.ToMicroSeconds());

            // Relative to the smaller value: 500 and 600 give 0.2. A zero duration would divide by
            // zero.
            return (bigger - lesser) / lesser;
        }

        private SegmentDurationCluster _FindContainerCluster(OnOffSegment segment)
        {
            SegmentDurationCluster result = null;
            foreach (var cluster in m_clusters)
            {
                if (cluster.Contains(segment.Duration))
                {
                    result = cluster;
                    break;
                }
            }

            // Every duration was placed into some cluster, so a missing match means the clusters
            // were computed from different waveforms.
            Check.ValidateNotNullPostcondition(result);
            return result;
        }

        private ReadOnlyCollection<TimeSpan> _GetSortedDurations()
        {
            // O(n log n) where n is the total number of segments in every waveforms
            Set<TimeSpan> set = new Set<TimeSpan>();
            foreach (WaveForm wf in m_waves)
            {
                foreach (var segment in wf.OnOffSegments)
                {
                    set.Add(segment.Duration);
                }
            }

            List<TimeSpan> result = new List<TimeSpan>(set);
            result.Sort((x, y) => x.CompareTo(y));

            return (new ReadOnlyCollection<TimeSpan>(result));
        }

        internal void GenerateSymbols()
        {
            // Reset first so the getters reject results from a run that threw partway through.
            m_executed = false;
            // O(n log n) where n is the number of different onoffsegment durations
            _CalculateClusters();

            // O(n) where n is the total number of segments in every waveforms
            foreach (WaveForm wf in m_waves)
            {
                foreach (var segment in wf.OnOffSegments)
                {
                    var cluster = _FindContainerCluster(segment);
                    cluster.AddSegmentInstance(segment);
                }
            }

            // O(n log n) where n is the number of different onoffsegment durations
            foreach (SegmentDurationCluster cluster in m_clusters)
            {
                // The averages must be computed after all segment instances are added. The
                // clusters are then frozen because the symbols take their averages as durations.
                cluster.CalculateAverage();
                cluster.MarkAsReadOnly();
            }

            // O(n log n) where n is the total number of segments in every waveforms
            _CreateSymbols();

            m_executed = true;
        }

        internal byte SymbolWidth
        {
            get
            {
                Check.ValidatePrecondition(m_executed);
                return m_symbolWidth;
            }
        }

        internal byte SymbolCount
        {
            get
            {
                Check.ValidatePrecondition(m_executed);
                return m_symbolCount;
            }
        }

        internal ReadOnlyCollection<SegmentDurationCluster> Clusters
        {
            get
            {
                Check.ValidatePrecondition(m_executed);
                return new ReadOnlyCollection<SegmentDurationCluster>(m_clusters);
            }
        }

        internal ReadOnlyCollection<Symbol> Symbols
        {
            get
            {
                Check.ValidatePrecondition(m_executed);
                return new ReadOnlyCollection<Symbol>(m_symbols);
            }
        }
    }
}
