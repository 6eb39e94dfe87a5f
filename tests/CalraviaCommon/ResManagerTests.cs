/*
 * Checks the two text managers built over the test assembly's embedded Texts and DefaultTexts
 * dictionaries. It covers how each manager answers a found key and a missing key, and the order in
 * which ErrorManager picks an error's message: the exception's own text, then the main dictionary,
 * then the defaults, and last the internal error text.
 */
using System.Reflection;
using calravia.common.Exceptions;
using calravia.common.ResManager;
using calravia.common.utils;
using Xunit;

namespace CalraVia.IRSplit.Tests.CalraviaCommon
{
    /// <summary>
    /// The 011 managers over the dictionaries Texts.resx and DefaultTexts.resx beside this file.
    /// </summary>
    public class ResManagerTests
    {
        private const string TEXTS = "CalraVia.IRSplit.Tests.CalraviaCommon.Texts";
        private const string DEFAULT_TEXTS = "CalraVia.IRSplit.Tests.CalraviaCommon.DefaultTexts";
        private static readonly Assembly ms_assembly = typeof(ResManagerTests).Assembly;

        [Fact]
        public void TextManagers_LookUpTexts_WithNostringForMissingKeys()
        {
            // InitLanguage gives the plain text manager for Italian, while the ResX manager reads
            // the same Texts dictionary, so any difference in results comes from the managers.
            TxtResourceManager txt = LanguageManager.InitLanguage("it-IT", ms_assembly, TEXTS);
            ResXResourceManager resx = new ResXResourceManager(TEXTS, ms_assembly);

            Assert.Equal("Hello world", txt.GetString("hello", "world"));
            Assert.Equal("NOSTRING: missing", txt.GetString("missing"));
            // A missing key does not throw: TxtResourceManager returns NOSTRING plus the key, and
            // the ResX manager returns the same text with a leading asterisk.
            Assert.Equal("*NOSTRING: missing", resx.GetString("missing"));
            Assert.True(resx.Contains("internalError"));
            Assert.False(resx.Contains("missing"));
            Assert.False(txt.Contains("missing"));
        }

        [Fact]
        public void GetErrorMessage_UsesMessage_ThenDictionary_ThenInternalErrorText()
        {
            TxtResourceManager txt = new TxtResourceManager(TEXTS, ms_assembly);
            TxtResourceManager defaults = new TxtResourceManager(DEFAULT_TEXTS, ms_assembly);
            ResXResourceManager resx = new ResXResourceManager(TEXTS, ms_assembly);

            Assert.Equal("plain", ErrorManager.GetErrorMessage(new BTException((int)ErrorCodes.cantDeleteDir, "plain"), txt));
            BTException cantDelete = new BTException((int)ErrorCodes.cantDeleteDir, new[] { "/tmp/x" }, typeof(ErrorCodes));
            Assert.Equal("Cannot delete /tmp/x", ErrorManager.GetErrorMessage(cantDelete, txt, defaults));
            BTException notFound = new BTException((int)ErrorCodes.fileNotFound, new[] { "a.txt" }, typeof(ErrorCodes));
            Assert.Equal("DEFAULT not found a.txt", ErrorManager.GetErrorMessage(notFound, txt, defaults));
            // With no defaults and no text for the code in the ResX manager, the result falls back
            // to the internal error text, which names the module and the code.
            Assert.StartsWith("Internal error: Module:\ncalravia\n\nError code:\n10001", ErrorManager.GetErrorMessage(cantDelete, resx));
        }
    }
}
