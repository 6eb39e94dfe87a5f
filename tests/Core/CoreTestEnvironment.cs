using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Entities.Persistence;
using CalraVia.IRSplit.Network.PelsaRio.Settings;
using CalraVia.IRSplit.Persistence.AccessDb;
using CalraVia.IRSplit.Tests.Entities;

namespace CalraVia.IRSplit.Tests.Core
{
    /// <summary>
    /// Starts the layers below the windows once, in the order of the program's start: the
    /// application folders (in a temporary folder), AppSettings (the program's App.config, the user
    /// settings, app.ini, AppParams.dll), the built database installed into the database folder
    /// as the installer does, the PelsaRio settings and the entity repository.
    /// </summary>
    internal static class CoreTestEnvironment
    {
        private static readonly object ms_lock = new object();
        private static bool ms_initialized;

        public static AppSettings Settings
        {
            get
            {
                Initialize();
                return Singleton<AppSettings>.Instance;
            }
        }

        public static string TempFolder
        {
            get
            {
                Initialize();
                return AppFolderManager.GetFolder(eAppFolderType.TemporaryFolder);
            }
        }

        public static void Initialize()
        {
            lock (ms_lock)
            {
                if (ms_initialized)
                {
                    return;
                }
                if (AppFolderManager.ProductName == null)
                {
                    // An absolute product name roots the application folders in the temporary folder.
                    AppFolderManager.Manufacturer = "CalraVia";
                    AppFolderManager.ProductName = Path.Combine(Path.GetTempPath(), "IRSplit-" + Guid.NewGuid().ToString("N"));
                }
                AppFolderManager.InitAppFolders();
                Directory.CreateDirectory(AppFolderManager.DatabaseFolder);
                File.Copy(TestDatabase.FreshCopy(), AppSettings.GetDatabaseFilePath(), true);

                var settings = Singleton<AppSettings>.Instance;
                PelsarioSettings.Initialize(settings);
                EntityRepository.Initialize(new EntityRepositoryConfig(settings));
                ms_initialized = true;
            }
        }

        /// <summary>
        /// Opens the installed database with the settings' connection string, as the program does.
        /// </summary>
        public static void InjectInstalledDatabase()
        {
            Initialize();
            PersistenceProvider.Inject(new AccessPersistenceProvider(Settings.ConnectionString, PasswordRepository.DatabasePassword));
        }

        public static SearchTags Tags(eModeId mode, eFanSpeed fan, bool swing, decimal temperature)
        {
            var tags = new SearchTags();
            tags.AddTag(eTagTypeId.Mode, (int)mode);
            tags.AddTag(eTagTypeId.FanSpeed, (int)fan);
            tags.AddTag(eTagTypeId.Swing, swing ? 1 : 0);
            tags.AddTag(eTagTypeId.Temperature, temperature);
            return tags;
        }

        public static SearchTags PowerOffTags()
        {
            var tags = new SearchTags();
            tags.AddTag(eTagTypeId.Power, (int)ePowerState.Off);
            return tags;
        }

        public static List<OnOffSegment> Segments(params int[] durations)
        {
            return durations.Select((d, i) => new OnOffSegment(i, d)).ToList();
        }

        /// <summary>
        /// A new model in a new brand of the installer's database, with only the cool mode enabled.
        /// </summary>
        public static Model NewModel()
        {
            InjectInstalledDatabase();
            var brand = Singleton<EntityRepository>.Instance.AddBrand("Brand " + Guid.NewGuid().ToString("N"), eDatabaseType.InstallerPersonal);
            var model = brand.AddModel("Model " + Guid.NewGuid().ToString("N"));
            foreach (var modeCap in model.ModeCapabilities)
            {
                modeCap.IsEnabled = modeCap.Id == eModeId.Cool;
            }
            return model;
        }

        public static WaveForm AddWave(IModel model, SearchTags tags, params int[] durations)
        {
            var wave = model.CreateNewWaveForm(38000, Segments(durations), tags);
            model.AddWaveForm(wave);
            return wave;
        }
    }
}
