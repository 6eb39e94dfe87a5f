/*
 * Checks two rules of the UI common library. DialogFilterBuilder must turn each AddFileExtensions
 * call into one description and pattern pair that a real file dialog accepts. A Pane locked with
 * an owner object must ignore its content's requests to show until it is unlocked with that
 * object. Both tests run in the UICommon collection, one at a time.
 */
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Controls;
using CalraVia.IRSplit.UI.Common.Forms;
using Xunit;

namespace CalraVia.IRSplit.Tests.UICommon
{
    /// <summary>
    /// Dialog filters built from the program's extensions, and a pane locked while a model is
    /// imported.
    /// </summary>
    [Collection(UICommonCollection.Name)]
    public class UICommonRuleTests
    {
        /// <summary>
        /// A pane content that asks its pane to show it, as the panes do on a context change.
        /// </summary>
        private class Content : PaneContent
        {
            /// <summary>
            /// Both requests go through the inherited m_ownerPane, as the panes' own contents do,
            /// so the test reaches the pane's lock check rather than setting Visible directly.
            /// </summary>
            internal void AskToShow() { m_ownerPane.ShowPaneContent(); }
            internal void AskToHide() { m_ownerPane.HidePaneContent(); }
        }

        [Fact]
        public void DialogFilter_OneEntryPerCall_AcceptedByFileDialogs()
        {
            var builder = new DialogFilterBuilder();
            builder.AddFileExtensions(".irsplit", ".irsplitz");
            builder.AddFileExtensions("fwz");

            string filter = builder.ToDialogFilter();

            // The two extensions of the first call share one pair, joined by ", " in the text and
            // ";" in the pattern, while "fwz" gets its dot added and forms a second pair.
            Assert.Equal("*.irsplit, *.irsplitz|*.irsplit;*.irsplitz|*.fwz|*.fwz", filter);
            using (var dialog = new OpenFileDialog())
            {
                // Setting Filter throws ArgumentException for a badly formed filter, so this
                // assignment checks that real dialogs accept the string.
                dialog.Filter = filter;
            }
        }

        [Fact]
        public void Pane_LockedDuringImport_IgnoresShowRequestsUntilUnlocked()
        {
            var content = new Content();
            var pane = new Pane(content, "Waves");
            using (var form = new Form())
            {
                form.Controls.Add(pane);
                form.Show();
                // Any object can own the lock; the same instance is used to lock and to unlock.
                object mainForm = new object();

                pane.HidePaneContentAndLock(mainForm);
                content.AskToShow();
                Assert.False(content.Visible);

                // Unlocking shows the content without a new request from it.
                pane.ShowPaneContentAndUnlock(mainForm);
                Assert.True(content.Visible);

                // Once unlocked, the content's own hide and show requests work again in both
                // directions.
                content.AskToHide();
                Assert.False(content.Visible);
                content.AskToShow();
                Assert.True(content.Visible);
                Assert.Equal("Waves", pane.Title);
            }
        }
    }
}
