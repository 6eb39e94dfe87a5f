using System;
using System.IO;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Entities.Persistence;
using CalraVia.IRSplit.Persistence.AccessDb;
using Xunit;

namespace CalraVia.IRSplit.Tests.Entities
{
    /// <summary>
    /// Tests that inject a persistence provider share the process-wide PersistenceProvider and
    /// entity singletons, so they run in this collection, one at a time.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection
    {
    }

    /// <summary>
    /// Fresh copies of the IrSplit.mdb built by 007, opened as the program opens them.
    /// </summary>
    public static class TestDatabase
    {
        public static string FreshCopy()
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(TestDatabase).Assembly.CodeBase).LocalPath);
            string copy = Path.Combine(Path.GetTempPath(), "IrSplit-" + Guid.NewGuid().ToString("N") + ".mdb");
            File.Copy(Path.Combine(folder, "IrSplit.mdb"), copy);
            return copy;
        }

        public static string ConnectionString(string path)
        {
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";";
        }

        public static AccessPersistenceProvider Open(string path)
        {
            return new AccessPersistenceProvider(ConnectionString(path), "");
        }

        /// <summary>
        /// Injects a provider over a fresh copy and initialises the entity repository; returns the
        /// copy's path.
        /// </summary>
        public static string InjectFresh()
        {
            string path = FreshCopy();
            PersistenceProvider.Inject(Open(path));
            EntityRepository.Initialize(new EntityRepositoryConfig(new Settings()));
            return path;
        }

        class Settings : IEntitiesSettings
        {
            public double WaveMatchTolerancePerc
            {
                get { return 0.2; }
            }

            public bool CheckWaveUniquenessOnAdding
            {
                get { return false; }
            }
        }
    }
}
