using System;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace CalraVia.IRSplit.Tests.UICommon
{
    /// <summary>
    /// The UI common tests open windows (under xvfb-run) and set the static localization switches,
    /// so they run one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class UICommonCollection
    {
        public const string Name = "UICommon";

        /// <summary>
        /// Runs the window messages until the condition holds or the time is over.
        /// </summary>
        internal static bool PumpUntil(Func<bool> condition, int timeoutMs = 20000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return condition();
        }
    }
}
