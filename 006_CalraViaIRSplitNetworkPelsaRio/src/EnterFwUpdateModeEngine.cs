/*
 * Runs the enter-firmware-update-mode operation as a lazily created shared engine whose state
 * machine starts at Go2FwUpdateState and never reports progress.
 */
using CalraVia.IRSplit.Network.PelsaRio.EnterFwUpdateModeStates;

namespace CalraVia.IRSplit.Network.PelsaRio
{
    public class EnterFwUpdateModeEngine : OperationEngine
    {
        #region Singleton as per http://msdn.microsoft.com/en-us/library/ff650316.aspx

        private static readonly object ms_locker = new object();
        private static EnterFwUpdateModeEngine ms_instance;

        #endregion

        private EnterFwUpdateModeEngine()
        {
        }

        #region Singleton as per http://msdn.microsoft.com/en-us/library/ff650316.aspx

        public static EnterFwUpdateModeEngine Instance
        {
            get
            {
                // Double-checked locking: the unlocked test skips the lock once the instance
                // exists, and the second test inside the lock stops two threads that both saw null
                // from each creating one.
                if (ms_instance == null)
                {
                    lock (ms_locker)
                    {
                        if (ms_instance == null)
                        {
                            ms_instance = new EnterFwUpdateModeEngine();
                        }
                    }
                }
                return ms_instance;
            }
        }

        #endregion

        protected override BaseState _DoGetFirstState()
        {
            return new Go2FwUpdateState();
        }

        protected override double _DoCalculateCompletionPercentage()
        {
            // Progress for this operation is always reported as 0.
            return 0;
        }
    }
}
