using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Core.Resx;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Validators
{
    /// <summary>
    /// Validates a project's scenario list; the shown validation adds no errors of its own.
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
