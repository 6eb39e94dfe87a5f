/*
 * Carries one progress report: a completion fraction with its phase and sub-phase numbers, all
 * fixed at construction.
 */
using System;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Network.PelsaRio
{
    public class OperationProgressEventArgs : EventArgs
    {
        readonly int m_phase;
        readonly int m_subPhaseNumber;
        readonly double m_completionPercentage;

        internal OperationProgressEventArgs(double completionPercentage, int phase, int subPhaseNumber)
        {
            // The fraction runs from 0 to 1 inclusive and is not a percentage: 0.75 means three
            // quarters done, while 75 fails the precondition.
            Check.ValidatePrecondition(completionPercentage >= 0 && completionPercentage <= 1);
            m_phase = phase;
            m_subPhaseNumber = subPhaseNumber;
            m_completionPercentage = completionPercentage;
        }

        /// <summary>
        /// For phases without sub-phases; the sub-phase number is set to 0.
        /// </summary>
        internal OperationProgressEventArgs(double completionPercentage, int phase)
            : this(completionPercentage, phase, 0)
        {
        }

        public double CompletionPercentage
        {
            get { return m_completionPercentage; }
        }

        public int Phase
        {
            get { return m_phase; }
        }

        public int SubPhaseNumber
        {
            get { return m_subPhaseNumber; }
        }
    }
}
