/*
 * Checks rules that the database and capture jobs rely on. Segment lists compare within a
 * tolerance and can be averaged only when equal. Brand names must be unique in the store and model
 * names within their brand. A wave form without segments survives a round trip, ids count up per
 * table and persist in the file, and a missing database file is rebuilt from a backup beside it.
 * The id and backup tests open providers directly instead of injecting one.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Entities.Persistence;
using CalraVia.IRSplit.Persistence.AccessDb;
using Xunit;

namespace CalraVia.IRSplit.Tests.Entities
{
    /// <summary>
    /// Rules the database and capture jobs rest on.
    /// </summary>
    [Collection("Database")]
    public class EntityRuleTests
    {
        [Fact]
        public void OnOffSegmentList_EqualWithinTolerance_AverageOnlyOfEqualLists()
        {
            TestDatabase.InjectFresh();
            var captured = new OnOffSegmentList(DatabaseJobTests.Segments(1000, 500));
            // 1101 is about 10% off 1000 and 501 is 0.2% off 500, so near counts as equal. In far,
            // 800 is 60% off 500, so it does not.
            var near = new OnOffSegmentList(DatabaseJobTests.Segments(1101, 501));
            var far = new OnOffSegmentList(DatabaseJobTests.Segments(1000, 800));
            // Lists of different lengths are unequal whatever their durations.
            var shorter = new OnOffSegmentList(DatabaseJobTests.Segments(1000));

            Assert.True(captured.Equals(near));
            Assert.False(captured.Equals(far));
            Assert.False(captured.Equals(shorter));
            // The means 1050.5 and 500.5 come out as 1050 and 500.
            Assert.Equal("1050|500", captured.Average(near).ToString());
            // Averaging lists that are not equal violates a precondition and throws.
            Assert.Throws<ViolatedPreconditionException>(() => captured.Average(far));
        }

        [Fact]
        public void DuplicatedBrandOrModelName_IsRefusedAndNotStored()
        {
            string path = TestDatabase.InjectFresh();
            Brand brand = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.CalraViaPersonal);
            Brand other = EntityRepository.Instance.AddBrand("Polar", eDatabaseType.CalraViaPersonal);
            Model model = brand.AddModel("AC-100");
            Model sibling = brand.AddModel("AC-200");
            // Polar may also have an AC-100, because model names only clash inside one brand.
            other.AddModel("AC-100");

            // Adding a taken name and renaming to one both raise PersistenceException.
            Assert.Throws<PersistenceException>(() => EntityRepository.Instance.AddBrand("Acme", eDatabaseType.CalraViaPersonal));
            Assert.Throws<PersistenceException>(() => other.Name = "Acme");
            Assert.Throws<PersistenceException>(() => brand.AddModel("AC-100"));
            Assert.Throws<PersistenceException>(() => sibling.Name = "AC-100");

            // The second provider shows that the refused names left nothing behind: still two
            // brands, and two models under Acme.
            AccessPersistenceProvider second = TestDatabase.Open(path);
            Assert.Equal(new[] { "Acme", "Polar" }, second.BrandPersister.Select().Select(b => b.Name).OrderBy(n => n));
            Brand storedBrand = second.BrandPersister.Select().Single(b => b.GUID == brand.GUID);
            Assert.Equal(new[] { "AC-100", "AC-200" }, second.ModelPersister.Select(storedBrand).Select(m => m.Name).OrderBy(n => n));
        }

        [Fact]
        public void WaveFormWithoutSegments_IsReadBackWithoutSegments()
        {
            string path = TestDatabase.InjectFresh();
            Model model = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.CalraViaPersonal).AddModel("AC-100");
            // Segments() with no arguments gives a wave form that has no segments at all.
            model.AddWaveForm(model.CreateNewWaveForm(38000, DatabaseJobTests.Segments(), DatabaseJobTests.CoolTags(22m, eFanSpeed.High)));

            AccessPersistenceProvider second = TestDatabase.Open(path);
            Model storedModel = second.ModelPersister.Select(second.BrandPersister.Select().Single()).Single();
            Assert.Empty(Assert.Single(second.WaveFormPersister.Select(storedModel)).OnOffSegments.GetDurations());
        }

        [Fact]
        public void NextId_CountsPerTable_AndIsKeptInTheFile()
        {
            // No provider is injected, because this test talks to the providers directly.
            string path = TestDatabase.FreshCopy();
            AccessPersistenceProvider provider = TestDatabase.Open(path);

            // Each persister counts on its own: after two brand ids, the model and wave form
            // tables still start at 1.
            Assert.Equal(1, provider.BrandPersister.GetNextId());
            Assert.Equal(2, provider.BrandPersister.GetNextId());
            Assert.Equal(1, provider.ModelPersister.GetNextId());
            Assert.Equal(1, provider.WaveFormPersister.GetNextId());
            // A new provider on the same file continues at 3, so the counter lives in the file.
            Assert.Equal(3, TestDatabase.Open(path).BrandPersister.GetNextId());
        }

        [Fact]
        public void MissingDatabaseFile_FailsUnlessABackupIsBeside()
        {
            string folder = Path.Combine(Path.GetTempPath(), "IrSplit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string database = Path.Combine(folder, "IrSplit.mdb");

            // With no database file and no backup, opening fails with a DbException.
            Assert.ThrowsAny<DbException>(() => TestDatabase.Open(database));

            // A fresh copy is renamed to IrSplit.bck beside the missing IrSplit.mdb. Opening then
            // creates the .mdb, which holds no brands.
            File.Move(TestDatabase.FreshCopy(), Path.Combine(folder, "IrSplit.bck"));
            AccessPersistenceProvider restored = TestDatabase.Open(database);
            Assert.True(File.Exists(database));
            Assert.Empty(restored.BrandPersister.Select());
        }
    }
}
