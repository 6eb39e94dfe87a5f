/*
 * Shared model checks, chiefly finding waveforms whose on/off segment lists are equal and
 * reporting each group as a warning. Waveforms are first bucketed by SegmentsHash, so only waves
 * sharing a hash are compared pairwise with Equals. Each confirmed group becomes a warning listing
 * its wave ids. Subclasses call _SearchForDuplicatedWaves from their _DoValidate.
 */
namespace CalraVia.IRSplit.Core.Validators
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Entities;
    using Resx;

    #endregion

    internal abstract class ModelValidator : Validator<IModel>
    {
        #region private static methods

        /// <summary>
        /// Compares every pair i&lt;j in the bucket and adds both members when their segments are
        /// equal, skipping any already listed. With A, B, C where only A equals C, the result is
        /// [A, C]. Two separate equal pairs in one bucket end up in the same list.
        /// </summary>
        private static List<WaveForm> _FindReallyDuplicatedWavesInto(List<WaveForm> waveList)
        {
            List<WaveForm> duplicatedWaveList = new List<WaveForm>();
            int count = waveList.Count;
            for (int i = 0; i < count-1; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    WaveForm firstWaveForm = waveList[i];
                    WaveForm secondWaveForm = waveList[j];
                    if (firstWaveForm.OnOffSegments.Equals(secondWaveForm.OnOffSegments))
                    {
                        if (!duplicatedWaveList.Contains(firstWaveForm))
                        {
                            duplicatedWaveList.Add(firstWaveForm);
                        }
                        if (!duplicatedWaveList.Contains(secondWaveForm))
                        {
                            duplicatedWaveList.Add(secondWaveForm);
                        }
                    }
                }
            }

            return duplicatedWaveList;
        }

        #endregion

        #region private methods

        private List<List<WaveForm>> _GetDuplicatedWaves()
        {
            // Buckets by hash. A bucket of one cannot hold duplicates and is skipped, and larger
            // buckets are confirmed with Equals because different segment lists may share a hash.
            Dictionary<int, List<WaveForm>> waveListByHash = new Dictionary<int, List<WaveForm>>(m_target.WaveForms.Count);
            foreach (WaveForm waveForm in m_target.WaveForms)
            {
                if (!waveListByHash.ContainsKey(waveForm.SegmentsHash))
                {
                    waveListByHash.Add(waveForm.SegmentsHash, new List<WaveForm>());
                }
                waveListByHash[waveForm.SegmentsHash].Add(waveForm);
            }
            List<List<WaveForm>> duplicatedWaveListCollection = new List<List<WaveForm>>();
            foreach (List<WaveForm> waveList in waveListByHash.Values)
            {
                if (waveList.Count > 1)
                {
                    List<WaveForm> duplicatedWaveList = _FindReallyDuplicatedWavesInto(waveList);
                    if (duplicatedWaveList.Count > 0)
                    {
                        duplicatedWaveListCollection.Add(duplicatedWaveList);
                    }
                }
            }
            return duplicatedWaveListCollection;
        }

        #endregion

        #region protected internal service

        /// <summary>
        /// Ids 3, 7 and 9 give "3,7,9": the counter leaves out the comma after the last item, and
        /// an empty list gives an empty string.
        /// </summary>
        protected static string _GetCommaDelimitedWaveIds(List<WaveForm> waveList)
        {
            StringBuilder buffer = new StringBuilder();
            int added = 0;
            foreach (WaveForm waveForm in waveList)
            {
                added++;
                buffer.Append(waveForm.Id.ToString());
                if (added != waveList.Count)
                {
                    buffer.Append(',');
                }
            }
            return buffer.ToString();
        }

        protected void _SearchForDuplicatedWaves()
        {
            List<List<WaveForm>> dupWaveListCollection = _GetDuplicatedWaves();
            if (dupWaveListCollection.Count > 0)
            {
                foreach (List<WaveForm> waveList in dupWaveListCollection)
                {
                    string errorDesc = Texts.msgFoundDuplicatedWaves;
                    // The ids string fills the resource message's format argument. Each group
                    // yields one warning, which leaves IsValid unaffected.
                    errorDesc = String.Format(errorDesc, _GetCommaDelimitedWaveIds(waveList));
                    _AddWarning(errorDesc);
                }
            }
        }

        #endregion

        #region internal constructors

        internal ModelValidator(IModel model) : base(model)
        {
        }

        #endregion
    }

}
