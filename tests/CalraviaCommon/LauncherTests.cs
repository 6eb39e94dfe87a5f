/*
 * Tests the updater side of the common library on a throwaway client and server tree under the
 * temp folder. Each test rebuilds that tree and resets the static ContextCommon, and the tests
 * cover four steps: argument parsing against a defaults file, argument error codes, loading
 * launcher.xml and mirroring the server tree into the client. Failures are checked by the
 * ErrorCode of the BTException they throw.
 */
using System;
using System.IO;
using calravia.common.Exceptions;
using calravia.common.Logging;
using calravia.common.utils;
using calravia.common.utils.commandline;
using Xunit;

namespace CalraVia.IRSplit.Tests.CalraviaCommon
{
    /// <summary>
    /// The calravia common library: a launcher's argument parsing, its configuration
    /// and the updater. ContextCommon is static, so these tests share one class (run one by one).
    /// </summary>
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives each test its own root, which Dispose deletes.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "calravia-" + Guid.NewGuid().ToString("N"));
        private readonly string m_client;
        private readonly string m_server;

        public LauncherTests()
        {
            m_client = Path.Combine(m_root, "client");
            m_server = Path.Combine(m_root, "server");
            // Client tree: Updater.exe must exist for the launcher configuration to load.
            Directory.CreateDirectory(Path.Combine(m_client, "Updater"));
            File.WriteAllText(Path.Combine(m_client, "Updater", "Updater.exe"), "exe");
            // Defaults file for ArgsUpdater. Its name is built from the alias and the suffix, and
            // the tests reach it as Updater.dflargs.xml.
            File.WriteAllText(Path.Combine(m_client, "Updater", ArgsUpdater.theExeMainAlias + ContextCommon.XMLDefaultArgValuesEXE_SUFFIX),
                "<resource><PARAM>false</PARAM></resource>");
            // launcher.xml points rootdirBTCServer at the server folder and names the subfolders
            // that checkAndUpdateServer mirrors.
            File.WriteAllText(Path.Combine(m_client, "launcher.xml"), string.Format(
                "<resource><subdirUpdater>Updater</subdirUpdater><exerunUpdater>Updater.exe</exerunUpdater>" +
                "<rootdirBTCServer>{0}</rootdirBTCServer><LogUpdater>Updater.log</LogUpdater>" +
                "<subdirApplication>Application</subdirApplication><subdirApplicationUpdater>ApplicationUpdater</subdirApplicationUpdater>" +
                "<subdirXMLParameter>XMLParameter</subdirXMLParameter><subdirResourcesRoot>ResourcesRoot</subdirResourcesRoot>" +
                "<subdirDllRegsvr32>DllRegsvr32</subdirDllRegsvr32></resource>", m_server));
            // Releasing and then creating the instance drops state left by an earlier test.
            ContextCommon.ReleaseInstance();
            ContextCommon.CreateInstance();
        }

        public void Dispose()
        {
            ContextCommon.ReleaseInstance();
            Directory.Delete(m_root, true);
        }

        private static int _CodeOf(Action action)
        {
            // Assert.Throws matches the exact exception type, so a subclass of BTException fails
            // the test.
            return Assert.Throws<BTException>(() => action()).ErrorCode;
        }

        [Fact]
        public void ParseArgsSyntax_ReadsUpdaterArgumentsAndDefaults_AndReportsMissingMandatory()
        {
            string defaults = Path.Combine(m_client, "Updater", "Updater.dflargs.xml");
            string logDir = Path.Combine(m_root, "log");

            // An option ArgsUpdater does not define gives UnexpectedArgument.
            Assert.Equal((int)ArgumentErrorCodes.UnexpectedArgument,
                _CodeOf(() => ContextCommon.parseArgsSyntax(new[] { "/NOPE" }, ArgsUpdater.theArgs, defaults, false)));
            // Without /LOGDIR the parse fails with ExpectedArgumentSet, so /LOGDIR is required
            // here.
            Assert.Equal((int)ArgumentErrorCodes.ExpectedArgumentSet,
                _CodeOf(() => ContextCommon.parseArgsSyntax(new[] { "/CLIROOTDIR", m_client, "/CLICONFIGXML", "launcher.xml", "/CONSOLLEVEL", "2" },
                    ArgsUpdater.theArgs, defaults, false)));

            ContextCommon.parseArgsSyntax(new[] { "/CLIROOTDIR", m_client, "/CLICONFIGXML", "launcher.xml", "/CONSOLLEVEL", "2", "/LOGDIR", logDir },
                ArgsUpdater.theArgs, defaults, false);

            Assert.Equal(m_client, ArgsUpdater.theArgs[ArgsUpdater.ARGPOS_CLIROOTDIR].Value);
            // The level is compared with the integer 2, so an INTEGER argument's text is converted
            // to int.
            Assert.Equal(2, ArgsUpdater.theArgs[ArgsUpdater.ARGPOS_CONSOLLEVEL].Value);
            Assert.Equal(logDir, ArgsUpdater.theArgs[ArgsUpdater.ARGPOS_LOGDIR].Value);
            // /USAGE is not on the command line, yet the parse still gives it the value false.
            Assert.Equal(false, ArgsUpdater.theArgs[ArgsUpdater.ARGPOS_USAGE].Value);
        }

        [Fact]
        public void ArgumentValues_WrongKindOrMissingValueOrDefault_AreArgumentErrors()
        {
            string defaults = Path.Combine(m_client, "Updater", "Updater.dflargs.xml");
            Argument[] args = {
                new Argument(ArgumentType.INTEGER, "/LEVEL", true, ArgumentValueExpected.ONE_MANDATORY, "level"),
                new Argument(ArgumentType.STRING, "/NAME", false, ArgumentValueExpected.ONE_OPTIONAL, "name")
            };

            // In order: text for an INTEGER option, /LEVEL with no value, /NAME absent with no key
            // for it in the defaults file, and a defaults path that does not exist.
            Assert.Equal((int)ArgumentErrorCodes.ExpectedIntegerArgument,
                _CodeOf(() => ContextCommon.parseArgsSyntax(new[] { "/LEVEL", "high" }, args, defaults, false)));
            Assert.Equal((int)ArgumentErrorCodes.ExpectedMandatoryValueForArgument,
                _CodeOf(() => ContextCommon.parseArgsSyntax(new[] { "/LEVEL" }, args, defaults, false)));
            Assert.Equal((int)ArgumentErrorCodes.ExpectedDefaultArgKey,
                _CodeOf(() => ContextCommon.parseArgsSyntax(new[] { "/LEVEL", "3" }, args, defaults, false)));
            Assert.Equal((int)ArgumentErrorCodes.DefaultArgValuesNotFound,
                _CodeOf(() => ContextCommon.parseArgsSyntax(new[] { "/LEVEL", "3" }, args, defaults + ".none", false)));
        }

        [Fact]
        public void SetClientLauncherConfig_ReadsKeys_AndMissingKeyOrUpdaterFails()
        {
            // Loads launcher.xml under the client root. The updater path joins the root,
            // subdirUpdater and exerunUpdater.
            ContextCommon.setClientLauncherConfig(m_client, "launcher.xml", 0);

            Assert.Equal(Path.Combine(m_client, "Updater", "Updater.exe"), ContextCommon.clientUpdaterExeToRun);
            Assert.Equal(m_server, ContextCommon.getCfgKey("rootdirBTCServer"));
            // An unknown key throws with the same code as a missing configuration file.
            Assert.Equal((int)ErrorCodes.NofileConfigurationLauncher, _CodeOf(() => ContextCommon.getCfgKey("missingKey")));

            File.Delete(Path.Combine(m_client, "Updater", "Updater.exe"));
            Assert.Equal((int)ErrorCodes.NofileConfigurationLauncher,
                _CodeOf(() => ContextCommon.setClientLauncherConfig(m_client, "launcher.xml", 0)));
            // A failed load leaves no root directory set.
            Assert.Null(ContextCommon.clientLauncherRootDir);
        }

        [Fact]
        public void CheckAndUpdateServer_MirrorsNewAndNewerFilesOnly()
        {
            string[] serverFiles = { "root.txt", "Application/app.dll", "Application/lib/sub.dll", "XMLParameter/params.xml", "ResourcesRoot/fw1/fw_v1.bin" };
            foreach (string f in serverFiles)
            {
                string path = Path.Combine(m_server, f);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, f);
            }
            // An empty folder on the server yields an empty folder on the client.
            Directory.CreateDirectory(Path.Combine(m_server, "DllRegsvr32"));
            ContextCommon.setClientLauncherConfig(m_client, "launcher.xml", (int)Logger.LogLevelType.INFO);
            ContextCommon.createLoggerForApp("Updater", true, Path.Combine(m_root, "log"));
            BTUpdater.readServerTreeCfg();

            // True means something was copied; the second call copies nothing and returns false.
            Assert.True(BTUpdater.checkAndUpdateServer());
            foreach (string f in serverFiles)
            {
                Assert.Equal(f, File.ReadAllText(Path.Combine(m_client, f)));
            }
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(m_client, "DllRegsvr32")));
            Assert.False(BTUpdater.checkAndUpdateServer());

            // A new firmware file replaces the old one in the client resource folder.
            File.Delete(Path.Combine(m_server, "ResourcesRoot/fw1/fw_v1.bin"));
            File.WriteAllText(Path.Combine(m_server, "ResourcesRoot/fw1/fw_v2.bin"), "v2");
            File.WriteAllText(Path.Combine(m_server, "root.txt"), "newer");
            // The timestamp is moved a minute ahead so that root.txt is newer than the client copy
            // even within one clock tick.
            File.SetLastWriteTimeUtc(Path.Combine(m_server, "root.txt"), DateTime.UtcNow.AddMinutes(1));
            Assert.True(BTUpdater.checkAndUpdateServer());
            Assert.Equal("newer", File.ReadAllText(Path.Combine(m_client, "root.txt")));
            // Only fw_v2.bin remains, so the stale firmware file is removed from the client folder
            // and not only added to.
            Assert.Equal(new[] { "fw_v2.bin" }, Array.ConvertAll(Directory.GetFiles(Path.Combine(m_client, "ResourcesRoot", "fw1")), Path.GetFileName));
            Assert.True(File.ReadAllText(Path.Combine(m_root, "log", "Updater.log")).Length > 0);

            File.WriteAllText(Path.Combine(m_server, "ResourcesRoot/fw1/extra.bin"), "x");
            // A firmware folder holding two files is refused with BTUpdaterExpectedOneFile.
            Assert.Equal((int)ErrorCodes.BTUpdaterExpectedOneFile, _CodeOf(() => BTUpdater.checkAndUpdateServer()));
        }
    }
}
