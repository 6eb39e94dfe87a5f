using System;
using System.Threading;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Configuration;
using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Entities.Persistence;
using CalraVia.IRSplit.Globalization;
using CalraVia.IRSplit.Network.PelsaRio.Settings;
using CalraVia.IRSplit.Persistence.AccessDb;
using CalraVia.IRSplit.UI.Common.Forms;

namespace CalraVia.IRSplit
{
    /// <summary>
    /// Entry point. Sets up the layers in the order they depend on each other (folders, settings,
    /// UI culture, persistence, entities, device settings), shows the splash and runs the main
    /// window. The command-line switches are listed in the README.
    /// </summary>
    internal static class Program
    {
        #region Private Constants

        private const String k_debugSwitch = "debug";
        private const String k_advancedConfigSwitch = "advanced";
        private const String k_calberixThemeSwitch = "calberix";
        private const String k_fakeFwUpdaterSwitch = "fakefw";
        #endregion

        #region Private Fields

        private static SplashScreen ms_splashScreen;
        #endregion

        #region Internal Properties

        /// <summary>
        /// Product and manufacturer name the application folders are built from. The installer
        /// reads them too, so they hold before Main runs.
        /// </summary>
        internal static String ProductName
        {
            get { return "IRSplit"; }
        }

        internal static String Manufacturer
        {
            get { return "CalraVia"; }
        }

        /// <summary>
        /// Shows File ▸ Compile project.
        /// </summary>
        internal static Boolean DebugMode { get; private set; }

        /// <summary>
        /// Shows Tools ▸ Settings.
        /// </summary>
        internal static Boolean AdvancedConfigEnabled { get; private set; }

        internal static Boolean UseCalberixTheme { get; private set; }

        /// <summary>
        /// The firmware update runs FakeFwUpdater.exe instead of the bootloader tool.
        /// </summary>
        internal static Boolean UseFakeFwUpdater { get; private set; }

        internal static String SwFriendlyName { get; private set; }

        internal static String BrandSiteUrl { get; private set; }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Starts a new instance of the program and closes this one.
        /// </summary>
        internal static void Restart()
        {
            Application.Restart();
        }

        /// <summary>
        /// Closes the start-up splash, if it is still shown.
        /// </summary>
        internal static void HideSplash()
        {
            if (ms_splashScreen != null)
            {
                ms_splashScreen.Close();
                ms_splashScreen.Dispose();
                ms_splashScreen = null;
            }
        }
        #endregion

        /// <summary>
        /// An exception that nothing catches on the UI thread is shown to the user, and the program goes on.
        /// </summary>
        private static void _Handle_Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            using (var exceptionDialog = new ExceptionDialog())
            {
                exceptionDialog.Exception = e.Exception;
                exceptionDialog.ShowDialog();
            }
        }

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += _Handle_Application_ThreadException;

            var cmdLineReader = new CmdLineReader();
            DebugMode = cmdLineReader.SwitchExist(k_debugSwitch);
            AdvancedConfigEnabled = cmdLineReader.SwitchExist(k_advancedConfigSwitch);
            UseCalberixTheme = cmdLineReader.SwitchExist(k_calberixThemeSwitch);
            UseFakeFwUpdater = cmdLineReader.SwitchExist(k_fakeFwUpdaterSwitch);

            // Folders first: the log, the settings, the database and the layout live there.
            AppFolderManager.ProductName = ProductName;
            AppFolderManager.Manufacturer = Manufacturer;
            AppFolderManager.InitAppFolders();

            AppSettings appSettings = Singleton<AppSettings>.Instance;
            Thread.CurrentThread.CurrentUICulture = appSettings.Language.CultureInfo;

            var appParamsAssemblyParser = new AppParamsAssemblyParser();
            appParamsAssemblyParser.Parse();
            SwFriendlyName = appParamsAssemblyParser.SoftwareFriendlyName;
            BrandSiteUrl = appParamsAssemblyParser.BrandSiteUrl;

            PersistenceProvider.Inject(new AccessPersistenceProvider(appSettings.ConnectionString, PasswordRepository.DatabasePassword));
            EntityRepository.Initialize(new EntityRepositoryConfig(appSettings, Singleton<EntitiesLocalizer>.Instance));
            PelsarioSettings.Initialize(appSettings);

            ms_splashScreen = new SplashScreen();
            ms_splashScreen.Show();
            ms_splashScreen.Refresh();

            Application.Run(new MainForm());

            AppFolderManager.UninitAppFolders();
        }
    }
}
