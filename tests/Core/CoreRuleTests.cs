/*
 * Tests, in two xUnit collections, the rules the rest of the program relies on. These are which
 * database operations each user kind may perform, which model and project faults the validators
 * report and at what level, how the stored wave-match tolerance is clamped on loading, and which
 * port names the settings accept. The policy test moves the shared Membership current user from
 * anonymous to power to admin. It restores the anonymous user through reflection in finally, so
 * later tests in the Database collection start from the same user. The validator tests build
 * models with NewModel, AddWave, Tags and PowerOffTags and match the error descriptions word for
 * word.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Core.Validators;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Tests.Device;
using Xunit;
using static CalraVia.IRSplit.Tests.Core.CoreTestEnvironment;

namespace CalraVia.IRSplit.Tests.Core
{
    /// <summary>
    /// The rules the database jobs rest on: the database policy of each user kind and the branches
    /// of the model validator.
    /// </summary>
    [Collection("Database")]
    public class CoreRuleTests
    {
        /// <summary>
        /// The policy is fetched again after each user change, so every check runs against the user
        /// Membership holds at that moment.
        /// </summary>
        private static DatabasePolicy _CurrentPolicy()
        {
            return (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);
        }

        [Fact]
        public void DatabasePolicy_FollowsTheUserKind()
        {
            // The kinds are combined with | below, so one call asks about several database kinds
            // together.
            const eDatabaseType installer = eDatabaseType.InstallerPersonal;
            const eDatabaseType calraViaPublic = eDatabaseType.CalraViaPublic;
            const eDatabaseType calraViaPersonal = eDatabaseType.CalraViaPersonal;
            try
            {
                // Before any login the user is anonymous. It may view installer and public
                // databases and remove models only from the installer one. It may not see personal
                // CalraVia databases or add multi-waves.
                var anonymous = _CurrentPolicy();
                Assert.True(anonymous.CanViewDatabase(installer | calraViaPublic));
                Assert.False(anonymous.CanViewDatabase(calraViaPersonal));
                Assert.True(anonymous.CanRemoveModel(installer));
                Assert.False(anonymous.CanRemoveModel(calraViaPublic));
                Assert.False(anonymous.CanAddMultiWaves(installer));

                // The program's configuration holds no password: no name, guess or empty password logs in.
                Assert.False(Membership.Authenticate("Power", "Power"));
                Assert.False(Membership.Authenticate("Admin", "Admin"));
                Assert.False(Membership.Authenticate("Admin", ""));
                // A failed Authenticate leaves the current user as it was, so the anonymous name
                // still holds.
                Assert.Equal("Anonymous", Membership.CurrentUser.Name);

                // ForcePowerUser switches the user without a password. The power policy widens
                // viewing and multi-wave adding but still refuses deleting public waves and
                // renaming brands.
                Membership.ForcePowerUser();
                var power = _CurrentPolicy();
                Assert.True(power.CanViewDatabase(eDatabaseType.All));
                Assert.True(power.CanAddMultiWaves(installer | calraViaPersonal));
                Assert.False(power.CanDeleteWaves(calraViaPublic));
                Assert.False(power.CanRenameBrand(eDatabaseType.All));

                // Unlike the power user, the admin may delete waves from the public database and
                // may change mode capabilities for all kinds.
                Membership.ForceAdminUser();
                var admin = _CurrentPolicy();
                Assert.True(admin.CanModifyModeCaps(eDatabaseType.All));
                Assert.True(admin.CanDeleteWaves(calraViaPublic));
            }
            finally
            {
                // Nothing in the program logs out: the anonymous user is put back for the other tests.
                var anonymousUser = typeof(Membership).GetMethod("_CreateAnonymousUser", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                // If either private name is not found, GetMethod or GetField returns null and this
                // finally block throws NullReferenceException, which fails the test.
                typeof(Membership).GetField("ms_currentUser", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, anonymousUser);
            }
        }

        /// <summary>
        /// Builds a new model validator, runs it once and returns it, so the caller reads IsValid
        /// and ErrorList from a fresh run each time waves are added.
        /// </summary>
        private static Validator _Validate(IModel model)
        {
            var validator = Validator.CreateModelValidator(model);
            validator.Validate();
            return validator;
        }

        [Fact]
        public void ModelValidator_PowerOffAndSearchTagErrors_WarningsAloneAreValid()
        {
            // A model holding a single power-off wave yields warnings only, and those leave
            // IsValid true.
            var model = NewModel();
            var powerOff = AddWave(model, PowerOffTags(), 9000, 4500, 560, 560);
            var onlyWarnings = _Validate(model);
            Assert.True(onlyWarnings.IsValid);
            Assert.All(onlyWarnings.ErrorList, e => Assert.Equal(eErrorLevel.Warning, e.Level));

            // The second power-off wave and the second cool wave carry the same tags as an earlier
            // wave but other numbers, so the tags alone decide the clash.
            var secondPowerOff = AddWave(model, PowerOffTags(), 9000, 4500, 1690, 560);
            var first = AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, false, 22), 9000, 4500, 560, 1690);
            var second = AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, false, 22), 8000, 4000, 560, 1690);
            var validator = _Validate(model);

            Assert.False(validator.IsValid);
            var errors = validator.ErrorList.Where(e => e.Level == eErrorLevel.Critical).Select(e => e.Description).ToList();
            // Three critical errors: one because two power-off waves share a mode, and one for
            // each pair with equal search tags, so the power-off pair is counted by both checks.
            Assert.Equal(3, errors.Count);
            Assert.Contains("More than one power-off wave was found for the same mode (heat, cool, fan or dry).", errors);
            // The ids appear in the order the waves were added, joined by a comma with no space.
            Assert.Contains("Waves with the same search tags found: " + powerOff.Id + "," + secondPowerOff.Id, errors);
            Assert.Contains("Waves with the same search tags found: " + first.Id + "," + second.Id, errors);
        }

        [Fact]
        public void ModelValidator_WarnsOfWavesNotFittingTheModeCapabilities_AndOfMissingCommands()
        {
            var model = NewModel();
            // Narrows cool mode so that each wave below breaks one capability. Heat is not an
            // enabled mode, silent fan and swing are not offered, and the range is 20 to 28 °C.
            model.ModeCapabilities[eModeId.Cool].ChangeValues(true, true, false, true, true, true, false, false, 20, 28);
            AddWave(model, PowerOffTags(), 9000, 4500, 560, 560);
            // The heat wave also uses silent fan and swing, yet it gets a single warning: once the
            // mode does not fit, its other values are not reported.
            var heat = AddWave(model, Tags(eModeId.Heat, eFanSpeed.Silent, true, 30), 9000, 4500, 560, 1690);
            var silent = AddWave(model, Tags(eModeId.Cool, eFanSpeed.Silent, false, 22), 9000, 4500, 1690, 1690);
            var swing = AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, true, 22), 9000, 4500, 1690, 560);
            // 29 is one degree above the range. The wave called fitting uses 28, the inclusive
            // upper bound, and gets no warning.
            var hot = AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, false, 29), 9000, 4500, 560, 1690, 560);
            var fitting = AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, false, 28), 9000, 4500, 560, 560, 1690);

            var warnings = _Validate(model).ErrorList.Select(e => e.Description).ToList();

            Assert.Contains("Wave " + heat.Id + " does not fit the mode capabilities (mode).", warnings);
            Assert.Equal(1, warnings.Count(w => w.StartsWith("Wave " + heat.Id + " ")));
            Assert.Contains("Wave " + silent.Id + " does not fit the mode capabilities (fan speed).", warnings);
            Assert.Contains("Wave " + swing.Id + " does not fit the mode capabilities (swing).", warnings);
            Assert.Contains("Wave " + hot.Id + " does not fit the mode capabilities (temperature).", warnings);
            Assert.DoesNotContain(warnings, w => w.StartsWith("Wave " + fitting.Id + " "));
            // Cool, fan auto/low/medium/high, swing off, 20..28 °C: 36 commands planned, one present.
            Assert.Equal(35, warnings.Count(w => w.StartsWith("Missing command: ")));
            // The 36 are 4 fan speeds times the 9 temperatures from 20 to 28. The message names a
            // planned command by its search-tags text, so the fitting wave's own text is the one
            // not reported.
            Assert.DoesNotContain("Missing command: " + fitting.SearchTags, warnings);
        }

        [Fact]
        public void ProjectValidator_WantsAScenarioBoundFirst_UnusedSlotsAfterTheBoundOnesAreNoFault()
        {
            const string notBound = "Scenario not associated with a wave.";
            var model = NewModel();
            var powerOff = AddWave(model, PowerOffTags(), 9000, 4500, 560, 560);
            var cool = AddWave(model, Tags(eModeId.Cool, eFanSpeed.High, false, 22), 9000, 4500, 560, 1690);
            // Passing true creates the project with scenarios, none of them bound yet. Passing
            // false, as at the end, gives a project that validates with no wave bound at all.
            var project = new DatabaseProject("Scenarios", model, true);
            ReadOnlyCollection<Error> errors;

            // Only one unbound error is reported although several scenarios lack a wave.
            Assert.False(ProjectTasks.Validate(project, out errors));
            Assert.Equal(1, errors.Count(e => e.Level == eErrorLevel.Critical && e.Description == notBound));

            // Binding scenario 2 still leaves scenario 1 empty ahead of a bound one, which is
            // reported once.
            project.GetScenario(2).WaveForm = cool;
            Assert.False(ProjectTasks.Validate(project, out errors));
            Assert.Equal(1, errors.Count(e => e.Description == notBound));

            // With 1 and 2 bound, the remaining empty scenarios come after the bound ones and
            // raise no error, so the project becomes valid.
            project.GetScenario(1).WaveForm = powerOff;
            Assert.True(ProjectTasks.Validate(project, out errors));
            Assert.True(ProjectTasks.Validate(new DatabaseProject("Without scenarios", model, false), out errors));
        }
    }

    /// <summary>
    /// The rules of the settings: the clamp of the stored tolerance and the port names accepted.
    /// </summary>
    [Collection(PelsaRioDeviceStandIn.Collection)]
    public class SettingsRuleTests
    {
        /// <summary>
        /// Writes the stored whole percent into the user settings and reads it back through a new
        /// AppSettings instance, so the clamp applied on loading is what gets measured. The caller
        /// reloads the user settings afterwards.
        /// </summary>
        private static double _ToleranceLoadedFrom(int stored)
        {
            UserSettings.Default.percentageWaveMatchTolerance = stored;
            // A second AppSettings, built as the singleton is, reads the stored value.
            var settings = (AppSettings)Activator.CreateInstance(typeof(AppSettings), true);
            return settings.WaveMatchTolerancePerc;
        }

        [Fact]
        public void StoredTolerance_IsClampedTo15To30()
        {
            CoreTestEnvironment.Initialize();
            try
            {
                // Whole percents become fractions: 40 is above the range and gives 0.30, 5 is
                // below and gives 0.15, and 22 inside passes through as 0.22. The last argument
                // compares to six decimal places.
                Assert.Equal(0.30, _ToleranceLoadedFrom(40), 6);
                Assert.Equal(0.15, _ToleranceLoadedFrom(5), 6);
                Assert.Equal(0.22, _ToleranceLoadedFrom(22), 6);

                // The settings dialog gives 29 % as 0.29, which is 28.999... times 100.
                var settings = (AppSettings)Activator.CreateInstance(typeof(AppSettings), true);
                settings.WaveMatchTolerancePerc = 29 / 100.0;
                // Reading back 0.29 rather than 0.28 shows the setter does not simply cut
                // 28.999... down to a whole percent.
                Assert.Equal(0.29, settings.WaveMatchTolerancePerc, 6);
            }
            finally
            {
                // Reload discards the values written above, so later tests see the stored settings
                // again.
                UserSettings.Default.Reload();
            }
        }

        [Fact]
        public void PortNames_OnlySerialPortNamesAreAccepted()
        {
            // The shared settings instance is changed here, so the previous port name is kept and
            // written back at the end.
            var settings = CoreTestEnvironment.Settings;
            string previous = settings.PelsarioPortName;
            // A bare device name and a path missing its leading slash are refused with
            // ViolatedPreconditionException, while a full /dev path and a COM name are accepted.
            Assert.Throws<ViolatedPreconditionException>(() => settings.PelsarioPortName = "ttyACM0");
            Assert.Throws<ViolatedPreconditionException>(() => settings.WaveCapturePortName = "dev/ttyUSB0");
            settings.PelsarioPortName = "/dev/ttyUSB0";
            settings.PelsarioPortName = "COM3";
            Assert.Equal("COM3", settings.PelsarioPortName);
            settings.PelsarioPortName = previous;
        }
    }
}
