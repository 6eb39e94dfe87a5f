/*
 * Holds a fixed copy of a wave form's on/off segments and compares segment lists by duration
 * within a percentage tolerance instead of exactly. Equals counts two lists as equal when their
 * lengths match and the largest per-segment percentage difference is within the repository's
 * WaveMatchTolerancePerc setting. GetHashCode puts each duration into a bucket of whole hundreds
 * of microseconds, so near-equal lists often share a hash. Average combines two lists that are
 * already equal under that rule into one list of mean durations.
 */
namespace CalraVia.IRSplit.Entities
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using CalraVia.IRSplit.Common;
    using CalraVia.IRSplit.Common.Diagnostics;
    using CalraVia.IRSplit.Common.Extensions;

    #endregion

    public class OnOffSegmentList : ReadOnlyCollection<OnOffSegment>
    {
        #region ctor

        /// <summary>
        /// Copies the sequence into a new list, so later changes to the source do not affect this
        /// collection.
        /// </summary>
        public OnOffSegmentList(IEnumerable<OnOffSegment> segments) :
            base(new List<OnOffSegment>(segments))
        { }

        #endregion

        #region static methods

        private static int _Average(int oneDuration, int otherDuration)
        {
            // Integer division truncates: averaging 1001 and 1002 gives 2003 / 2 = 1001.
            return (oneDuration + otherDuration) / 2;
        }

        #endregion

        #region properties

        public object DebugInfo
        {
            get;
            set;
        }

        #endregion

        #region methods

        /// <summary>
        /// Each duration becomes its microseconds divided by 100, with anything under 100 written
        /// as 0, and every value is followed by '|'; the hash of that string is returned. For 250
        /// and 1999 microseconds the string is "2|19|".
        /// </summary>
        public static int CalculateSegmentsHash(IEnumerable<OnOffSegment> segmentList)
        {
            var sb = new StringBuilder();

            foreach (OnOffSegment seg in segmentList)
            {
                int duration = seg.Duration.ToMicroSeconds();
                
                if (duration < 100)
                {
                    sb.Append(0);
                }
                else
                {
                    int val = duration / 100;
                    sb.Append(val.ToString());
                }
                sb.Append("|");
            }

            var result = sb.ToString().GetHashCode();

            return result;
        }

        public OnOffSegmentList Average(OnOffSegmentList other)
        {
            Check.ValidateNotNullPrecondition(other);
            // The lists must already be equal under the tolerance rule, which also guarantees
            // equal length for the index loop below.
            Check.ValidatePrecondition(this.Equals(other));

            var averaged = new List<OnOffSegment>(this.Count);

            for (int i = 0; i < this.Count; ++i)
            {
                OnOffSegment self = this[i];
                OnOffSegment another = other[i];

                // Keeps this list's segment index and takes the truncated mean of the two
                // durations in microseconds.
                var seg = new OnOffSegment(
                    self.Index,
                    _Average(
                        self.Duration.ToMicroSeconds(), 
                        another.Duration.ToMicroSeconds()));

                averaged.Add(seg);
            }

            var result = new OnOffSegmentList(averaged);

            return result;
        }

        public IEnumerable<int> GetDurations()
        {
            var result = new List<int>(this.Count);

            foreach (OnOffSegment seg in this)
            {
                result.Add(seg.Duration.ToMicroSeconds());
            }

            return result;
        }

        /// <summary>
        /// Returns -1 when the lengths differ; otherwise returns the largest
        /// PercentageDifferenceWith value over paired segments, or 0 for two empty lists.
        /// </summary>
        public double GetMaxPercentageDiffWith(IEnumerable<OnOffSegment> other)
        {
            if (this.Count != other.Count())
            {
                return -1;
            }

            int otherIndex = 0;
            double result = 0;

            foreach (OnOffSegment otherSeg in other)
            {
                var  myseg = this[otherIndex];
                double diffPerc = myseg.PercentageDifferenceWith(otherSeg);
                result = Math.Max(result, diffPerc);
                
                ++otherIndex;
            }

            return result;
        }

        /// <summary>
        /// Durations in microseconds separated by '|' with no trailing separator, for example
        /// "250|1999".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            int i = 0;
            
            foreach(OnOffSegment seg in this)
            {
                if (i > 0)
                {
                    sb.Append('|');
                }
                sb.Append(seg.Duration.ToMicroSeconds());
                i++;
            }

            return sb.ToString();
        }

        #endregion

        #region Object's overrides

        public override bool Equals(Object obj)
        {
            var other = obj as IEnumerable<OnOffSegment>;

            if (other == null)
            {
                return false;
            }

            if (this.Count != other.Count())
            {
                return false;
            }

            bool result = true;

            // Reads the tolerance from the repository singleton on every comparison, so the result
            // depends on the current settings.
            double waveMatchTolerancePerc =
                EntityRepository.Instance.Settings.WaveMatchTolerancePerc;

            double maxDiff = this.GetMaxPercentageDiffWith(other);
            
            // A maxDiff exactly equal to the tolerance still counts as equal.
            if (maxDiff > waveMatchTolerancePerc)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns the bucketed string hash, so Model.WaveFormExists can compare it with the stored
        /// SegmentsHash values.
        /// </summary>
        public override int GetHashCode()
        {
            var result = OnOffSegmentList.CalculateSegmentsHash(this);
            return result;
        }

        #endregion
    }
}
