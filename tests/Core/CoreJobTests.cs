/*
 * Runs the database jobs (ProjectTasks, DatabaseTasks and MultiCaptureGroupsFactory) on models
 * from CoreTestEnvironment. Each model comes from NewModel, which injects the installed database
 * and creates a fresh brand, so tests never share models. Waves come from AddWave with chosen
 * durations and tags. Round trips are checked by saving or exporting to unique temporary files and
 * comparing what comes back field by field. The Database collection keeps these tests from running
 * in parallel with the other tests in that collection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.IO.Compression;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.Exporting;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Core.Validators;
using CalraVia.IRSplit.Core.WaveCapture;
using CalraVia.IRSplit.Entities;
using Xunit;
using static CalraVia.IRSplit.Tests.Core.CoreTestEnvironment;

namespace CalraVia.IRSplit.Tests.Core
{
    /// <summary>
    /// The database jobs of 004 (projects, models, capture plan), called as the windows call them,
    /// on the database installed as the program's installer does.
    /// </summary>
    [Collection("Database")]
    public class CoreJobTests
    {
        private static string _TempFile(string extension)
        {
            // The GUID keeps paths unique between tests and runs, and the extension picks the file
            // type the task expects.
            return Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// Only the expected project's scenarios are looked up by index, so extra scenarios in the
        /// loaded project go unchecked.
        /// </summary>
        private static void _AssertSameProject(Project expected, Project actual)
        {
            Assert.NotNull(actual);
            Assert.Equal(expected.Type, actual.Type);
            Assert.Equal(expected.Name, actual.Name);
            Assert.Equal(expected.Author, actual.Author);
            Assert.Equal(expected.Description, actual.Description);
            Assert.Equal(expected.UseScenarios, actual.UseScenarios);
            Assert.Equal(expected.Model.Name, actual.Model.Name);
            Assert.Equal(expected.Model.BrandName, actual.Model.BrandName);
            // Waves are compared by GUID and order.
            Assert.Equal(expected.Model.WaveForms.Select(w => w.GUID), actual.Model.WaveForms.Select(w => w.GUID));
            foreach (var scenario in expected.Scenarios)
            {
                var other = actual.GetScenario(scenario.Index);
                Assert.Equal(scenario.Description, other.Description);
                // Both scenarios either have a wave or lack one.
                Assert.Equal(scenario.WaveForm == null, other.WaveForm == null);
                if (scenario.WaveForm != null)
                {
                    Assert.Equal(scenario.WaveForm.GUID, other.WaveForm.GUID);
                    // Durations are compared too, so a matching GUID with lost segments still
                    // fails.
                    Assert.Equal(scenario.WaveForm.OnOffSegments.GetDurations(), other.WaveForm.OnOffSegments.GetDurations());
                }
            }
        }

        /// <summary>
        /// Save writes a zipped project (compressFiles); Open reads it, and the same XML unzipped as
        /// a plain .irsplit, back into an equal project.
        /// </summary>
        private static void _SaveAndOpen(Project project)
        {
            // CompressFiles is on in the settings, so saving under .irsplit yields an .irsplitz
            // file, and FileName is updated to it.
            ProjectTasks.Save(project, _TempFile(".irsplit"));
            Assert.EndsWith(".irsplitz", project.FileName);
            // A successful save clears the dirty flag.
            Assert.False(project.IsDirty);

            ReadOnlyCollection<Error> errors;
            _AssertSameProject(project, ProjectTasks.Open(project.FileName, out errors));
            Assert.Empty(errors);

            string plain = Path.ChangeExtension(project.FileName, ".irsplit");
            // Unzips with the project password into a plain .irsplit beside the saved file, which
            // Open must also read.
            ZipCompressionService.Decompress(project.FileName, plain, PasswordRepository.ProjectPassword);
            _AssertSameProject(project, ProjectTasks.Open(plain, out errors));
        }

        [Fact]
        public void Projects_SaveThenOpen_GiveTheSavedProject()
        {
            var model = NewModel();
            var powerOff = AddWave(model, PowerOffTags(), 9000, 4500, 560, 560);
            var cool = AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, false, 22), 9000, 4500, 560, 1690);
            var databaseProject = new DatabaseProject("Database project", model, true);
            databaseProject.Author = "Installer";
            databaseProject.Description = "Living room";
            // Scenario 1 gets the power-off wave and scenario 2 the cool wave.
            databaseProject.GetScenario(1).WaveForm = powerOff;
            databaseProject.GetScenario(2).WaveForm = cool;
            databaseProject.GetScenario(2).Description = "Cool 22";
            _SaveAndOpen(databaseProject);

            // A standalone project carries its own brand and model names instead of a database
            // model.
            var standaloneProject = new StandaloneProject("Standalone project", "Brand", "Model");
            var wave = AddWave(standaloneProject.Model, new SearchTags(), 8000, 4000, 500, 1500);
            standaloneProject.GetScenario(1).WaveForm = wave;
            standaloneProject.GetScenario(1).Description = "On";
            _SaveAndOpen(standaloneProject);
        }

        [Fact]
        public void Projects_Validate_ReportsTheErrorsAndWarnings()
        {
            var model = NewModel();
            // The two cool waves have identical durations under different tags, which gives the
            // duplicate warning. With no power-off wave, the critical error is also raised.
            AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, false, 22), 9000, 4500, 560, 1690);
            AddWave(model, Tags(eModeId.Cool, eFanSpeed.Low, false, 23), 9000, 4500, 560, 1690);

            ReadOnlyCollection<Error> errors;
            Assert.False(ProjectTasks.Validate(new DatabaseProject("Faulty", model, true), out errors));
            Assert.Contains(errors, e => e.Level == eErrorLevel.Critical && e.Description.StartsWith("No power-off wave"));
            Assert.Contains(errors, e => e.Level == eErrorLevel.Warning && e.Description.StartsWith("Duplicated waves found"));

            Assert.False(ProjectTasks.Validate(new StandaloneProject("Empty", "Brand", "Model"), out errors));
            // An empty standalone project gives exactly these two errors, in this order.
            Assert.Equal(new[] { "The wave list cannot be empty.", "Scenario not associated with a wave." }, errors.Select(e => e.Description));
        }

        [Fact]
        public void Projects_CompileToFile_WritesTheImageAndItsLog()
        {
            var project = new StandaloneProject("Compiled", "Brand", "Model");
            project.GetScenario(1).WaveForm = AddWave(project.Model, new SearchTags(), 9000, 4500, 560, 1690, 560);
            string image = _TempFile(".compiled");

            ProjectTasks.CompileToFile(project, image, image + ".log");

            byte[] bytes = File.ReadAllBytes(image);
            // The file must hold exactly the bytes of an in-memory Compile, beginning with the
            // four ASCII bytes checked next.
            Assert.Equal(ProjectTasks.Compile(project).GetBytes(), bytes);
            Assert.Equal("MJAM", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            Assert.Contains("AcUnitInfo", File.ReadAllText(image + ".log"));
        }

        [Fact]
        public void Models_ExportThenImport_GiveTheModelBack()
        {
            var model = NewModel();
            AddWave(model, PowerOffTags(), 9000, 4500, 560, 560);
            AddWave(model, Tags(eModeId.Cool, eFanSpeed.Auto, false, 24), 9000, 4500, 1690, 560).Description = "Cool 24";
            // A value away from the default, so the import check below proves it travels with the
            // model.
            model.ModeCapabilities[eModeId.Cool].HighestTemperature = 28;

            string plain = _TempFile(".expmod");
            Assert.Equal(eExportModelResult.Ok, DatabaseTasks.ExportModel(model, plain, eDatabaseType.InstallerPersonal));
            string zipped = Path.ChangeExtension(plain, ".expmodz");
            // The same export zipped with the model password. The loop below must load both forms.
            ZipCompressionService.Compress(plain, zipped, PasswordRepository.ExportedModelPassword);

            // On the second pass the database holds the model imported on the first pass, so
            // ModelExists is true again.
            foreach (var file in new[] { plain, zipped })
            {
                ExportedModel exported = DatabaseTasks.TryLoadExportedModel(file);
                Assert.Equal(model.GUID, exported.Guid);
                Assert.Equal(model.Name, exported.Name);
                Assert.Equal(2, exported.Waves.Count);

                // Replacing the existing model, as the explorer does after its prompt.
                Assert.True(DatabaseTasks.ModelExists(exported));
                DatabaseTasks.DeleteModel(exported.Guid);
                Assert.False(DatabaseTasks.ModelExists(exported));

                ImportModelResult result = null;
                var done = new ManualResetEvent(false);
                // Import completes on an event, so the test waits for it.
                DatabaseTasks.ImportModelCompleted += (sender, e) => { result = e.Value; done.Set(); };
                DatabaseTasks.ImportModelAsync(exported, eDatabaseType.InstallerPersonal);
                Assert.True(done.WaitOne(20000));
                Assert.Equal(eImportModelResult.Ok, result.Result);

                var imported = Singleton<EntityRepository>.Instance.GetModel(model.GUID);
                Assert.Equal(model.Brand.GUID, imported.Brand.GUID);
                // Segments are compared through their string form, and tags with SequenceEqual.
                Assert.Equal(model.WaveForms.Select(w => w.OnOffSegments.ToString()), imported.WaveForms.Select(w => w.OnOffSegments.ToString()));
                Assert.True(model.WaveForms.Select(w => w.SearchTags).SequenceEqual(imported.WaveForms.Select(w => w.SearchTags)));
                Assert.Equal(new[] { "", "Cool 24" }, imported.WaveForms.Select(w => w.Description));
                Assert.Equal(28m, imported.ModeCapabilities[eModeId.Cool].HighestTemperature);
                // Heat was disabled by NewModel, and its state must survive the import.
                Assert.False(imported.ModeCapabilities[eModeId.Heat].IsEnabled);
                // The next pass compares against the model just imported.
                model = imported;
            }
        }

        [Fact]
        public void MultiCapture_PlansTheMissingCommandsOfEachEnabledMode()
        {
            var model = NewModel();
            var cool = model.ModeCapabilities[eModeId.Cool];
            cool.ChangeValues(true, true, false, true, false, true, false, false, 20, 22);
            cool.FanMediumAvailable = false;
            // Fan Auto/High, swing off only, 20..22 °C: one group of three temperatures per fan speed.
            AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, false, 21), 9000, 4500, 560, 1690);

            // Cool has fan Auto and High, swing off and 20 to 22 degrees, giving one temperature
            // group per fan speed. Each group lists the tags that still lack a wave.
            var groups = MultiCaptureGroupsFactory.CreateMultiCaptureGroups(model);

            Assert.Equal(2, groups.Count);
            Assert.All(groups, g => Assert.Equal(eTagTypeId.Temperature, g.VaryingType.Id));
            // Auto has no wave, so all of 20, 21 and 22 are listed with no holes. High already has
            // 21, so only 20 and 22 remain, leaving a hole.
            var auto = groups.Single(g => !g.HolesExists);
            var high = groups.Single(g => g.HolesExists);
            Assert.True(new[] { Tags(eModeId.Cool, eFanSpeed.Auto, false, 20), Tags(eModeId.Cool, eFanSpeed.Auto, false, 21), Tags(eModeId.Cool, eFanSpeed.Auto, false, 22) }.SequenceEqual(auto));
            Assert.True(new[] { Tags(eModeId.Cool, eFanSpeed.High, false, 20), Tags(eModeId.Cool, eFanSpeed.High, false, 22) }.SequenceEqual(high));
        }
    }
}
