/*
 * Adds, renames and removes brands, models and wave forms through the entity repository over a
 * fresh database copy. Each test then opens a second provider on the same file and reads
 * everything back, so the assertions check what reached the file, not the in-memory entities. No
 * save call appears anywhere: each change is expected to be stored as it is made. CoolTags and
 * Segments also serve CompilerJobTests and EntityRuleTests.
 */
using System.Linq;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Persistence.AccessDb;
using Xunit;

namespace CalraVia.IRSplit.Tests.Entities
{
    /// <summary>
    /// Brands, models and wave forms in the database, whose search tags are
    /// read back with the tag types it holds.
    /// </summary>
    [Collection("Database")]
    public class DatabaseJobTests
    {
        /// <summary>
        /// Tags for a cooling wave with power and swing on. The temperature goes in as a decimal,
        /// so values like 22.5 keep their half degree.
        /// </summary>
        internal static SearchTags CoolTags(decimal temperature, eFanSpeed fan)
        {
            var tags = new SearchTags();
            tags.AddTag(eTagTypeId.Power, (int)ePowerState.On);
            tags.AddTag(eTagTypeId.Mode, (int)eModeId.Cool);
            tags.AddTag(eTagTypeId.Temperature, temperature);
            tags.AddTag(eTagTypeId.FanSpeed, (int)fan);
            tags.AddTag(eTagTypeId.Swing, (int)eSwingStatus.On);
            return tags;
        }

        internal static OnOffSegment[] Segments(params int[] durations)
        {
            // Pairs each duration with its position: Segments(9000, 4500) gives segments (0, 9000)
            // and (1, 4500). Called with no arguments, it returns an empty array.
            return durations.Select((duration, index) => new OnOffSegment(index, duration)).ToArray();
        }

        [Fact]
        public void Brands_AddRenameRemove_SecondProviderSeesTheResult()
        {
            string path = TestDatabase.InjectFresh();
            Brand kept = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.CalraViaPersonal);
            Brand removed = EntityRepository.Instance.AddBrand("Polar", eDatabaseType.CalraViaPersonal);
            removed.AddModel("P-1");
            kept.Name = "Acme Cooling";
            // Polar is removed after it gets a model, and only the renamed Acme must remain in the
            // file.
            EntityRepository.Instance.RemoveBrand(removed);

            Brand stored = Assert.Single(TestDatabase.Open(path).BrandPersister.Select());
            Assert.Equal("Acme Cooling", stored.Name);
            // The GUID read back must be the one the brand had before the rename.
            Assert.Equal(kept.GUID, stored.GUID);
            Assert.Equal(eDatabaseType.CalraViaPersonal, stored.DatabaseType);
        }

        [Fact]
        public void Models_AddRenameRemove_AndModeCapabilityChangesAreStored()
        {
            string path = TestDatabase.InjectFresh();
            Brand brand = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.CalraViaPersonal);
            Model model = brand.AddModel("AC-100");
            Model removed = brand.AddModel("AC-200");
            model.Name = "AC-100 Plus";
            brand.RemoveModel(removed);
            // Each capability is edited in place through the model, and the second provider shows
            // both edits were stored.
            model.ModeCapabilities[eModeId.Heat].IsEnabled = false;
            model.ModeCapabilities[eModeId.Cool].HighestTemperature = 28.5m;

            AccessPersistenceProvider second = TestDatabase.Open(path);
            Brand storedBrand = second.BrandPersister.Select().Single();
            Model stored = Assert.Single(second.ModelPersister.Select(storedBrand));
            Assert.Equal("AC-100 Plus", stored.Name);
            Assert.Equal(model.GUID, stored.GUID);
            // Eight capabilities are read back. Cool stays enabled and keeps 16 as its lowest
            // temperature, since only its highest was changed.
            Assert.Equal(8, stored.ModeCapabilities.Count());
            Assert.False(stored.ModeCapabilities[eModeId.Heat].IsEnabled);
            Assert.True(stored.ModeCapabilities[eModeId.Cool].IsEnabled);
            Assert.Equal(28.5m, stored.ModeCapabilities[eModeId.Cool].HighestTemperature);
            Assert.Equal(16m, stored.ModeCapabilities[eModeId.Cool].LowestTemperature);
        }

        [Fact]
        public void WaveForms_AddDescribeRemove_ReadBackEqual()
        {
            string path = TestDatabase.InjectFresh();
            Model model = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.CalraViaPersonal).AddModel("AC-100");
            WaveForm wave = model.CreateNewWaveForm(38000, Segments(9000, 4500, 560, 1690, 560), CoolTags(22.5m, eFanSpeed.High));
            model.AddWaveForm(wave);
            WaveForm removed = model.CreateNewWaveForm(36000, Segments(3000, 1000), CoolTags(20m, eFanSpeed.Low));
            model.AddWaveForm(removed);
            wave.Description = "Cool 22.5 high";
            model.RemoveWaveForm(removed);

            AccessPersistenceProvider second = TestDatabase.Open(path);
            Model storedModel = second.ModelPersister.Select(second.BrandPersister.Select().Single()).Single();
            WaveForm stored = Assert.Single(second.WaveFormPersister.Select(storedModel));
            Assert.Equal(wave.GUID, stored.GUID);
            Assert.Equal(38000, stored.CarrierFrequency);
            Assert.Equal("Cool 22.5 high", stored.Description);
            // The stored segments print as their durations joined by '|', in the order they were
            // given.
            Assert.Equal("9000|4500|560|1690|560", stored.OnOffSegments.ToString());
            Assert.Equal(wave.SegmentsHash, stored.SegmentsHash);
            // The stored tags' text is the failure message, so a mismatch shows which tags were
            // read back.
            Assert.True(wave.SearchTags.Equals(stored.SearchTags), stored.SearchTags.ToString());
        }
    }
}
