/*
 * Checks two parts of the shared library: how NodeStatus counts and looks up errors, warnings and
 * infos per item, and the result of BitHelper.Encrypt for several operation codes on one input
 * word.
 */
using calravia.common.utils;
using calravia.GaldeTix.validation;
using Xunit;

namespace CalraVia.IRSplit.Tests.CalraviaCommon
{
    /// <summary>
    /// The calravia common library's node status collection and BitHelper.Encrypt.
    /// </summary>
    public class CommonUtilsTests
    {
        [Fact]
        public void NodeStatus_CollectsErrorsWarningsAndInfosPerNode()
        {
            NodeStatus node = new NodeStatus("brand");
            node.AddErrorInternal("7", "no model");
            node.AddErrorDependent("8", "model has errors");
            node.AddWarningInternal("7", "no wave");
            node.AddInfo("7", "ok");

            // Internal and dependent errors both count in E, so two error calls give E=2.
            Assert.Equal("brand:E=2,W=1,I=1", node.ToString());
            string msg;
            Assert.True(node.ItemHasError(7, out msg));
            Assert.Equal("no model", msg);
            Assert.True(node.ItemHasWarning(7, out msg));
            // Item 8 has only a dependent error and no warning.
            Assert.False(node.ItemHasWarning(8, out msg));

            // Dropping dependent errors leaves only the internal one, in both Errors and
            // ErrorsInternal.
            node.ResetDependent();
            Assert.Single(node.Errors);
            Assert.Single(node.ErrorsInternal);
        }

        [Fact]
        public void Encrypt_ScramblesOneWordPerOperation()
        {
            Assert.Equal(0x44113322u, BitHelper.Encrypt(0x11223344u, 7));
            Assert.Equal(0x33442211u, BitHelper.Encrypt(0x11223344u, 8));
            // Code 2 rotates the word right by four bits, code 4 doubles it, code 9 complements
            // every bit, and code 10 leaves it unchanged.
            Assert.Equal(0x41122334u, BitHelper.Encrypt(0x11223344u, 2));
            Assert.Equal(0x22446688u, BitHelper.Encrypt(0x11223344u, 4));
            Assert.Equal(0xEEDDCCBBu, BitHelper.Encrypt(0x11223344u, 9));
            Assert.Equal(0x11223344u, BitHelper.Encrypt(0x11223344u, 10));
        }
    }
}
