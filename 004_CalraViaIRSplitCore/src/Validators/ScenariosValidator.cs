using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Core.Resx;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Validators
{
    /// <summary>
    /// Validates a project's scenario list: in index order, the scenarios bound to a wave come first
    /// and at least one is bound. The unused slots after them (Project.ShrinkScenarios) are no fault.
    /// </summary>
    internal class ScenariosValidator : Validator<IEnumerable<Scenario>>
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="scenarioList"></param>
        internal ScenariosValidator(IEnumerable<Scenario> scenarioList)
            : base(scenarioList)
        {
        }

        protected override void _DoValidate()
        {
            List<Scenario> scenarios = m_target.ToList();
            scenarios.Sort(ms_scenarioComparer);
            int lastBound = scenarios.FindLastIndex(s => s.WaveForm != null);
            if (scenarios.Count > 0 && lastBound < 0)
            {
                _AddError(Texts.msgScenarioNotAssociatedWithWave);
            }
            foreach (Scenario scenario in scenarios.Take(lastBound + 1).Where(s => s.WaveForm == null))
            {
                _AddError(Texts.msgScenarioNotAssociatedWithWave);
            }
        }

        /// <summary>
        /// Orders scenarios by Index only; two scenarios with the same Index compare as equal.
        /// </summary>
        private static readonly ScenarioComparer ms_scenarioComparer = new ScenarioComparer();

        /// <summary>
        /// Comparatore basato sull'indice dello scenario.
        /// </summary>
        private class ScenarioComparer : IComparer<Scenario>
        {
            public int Compare(Scenario x, Scenario y)
            {
                #region Csl

                // Throws if x or y is null.
                return x.Index.CompareTo(y.Index);

                #endregion
            }
        }
    }
}
