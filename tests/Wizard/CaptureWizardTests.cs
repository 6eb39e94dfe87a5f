/*
 * Drives the live, file and multi capture wizard controllers through a WizardForm, finding buttons
 * by text and fields by name as a user would, then checks the waves added to the model. Each test
 * points the shared capture settings at a PelsaRio device or an IR receiver started for it. The
 * constructor saves those settings, and Dispose restores them and deletes every duration file the
 * helpers wrote. Where a step change waits on a capture, the tests pump window messages with
 * UICommonCollection.PumpUntil until the expected step is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.WaveCapture;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Tests.Core;
using CalraVia.IRSplit.Tests.Device;
using CalraVia.IRSplit.Tests.UICommon;
using CalraVia.IRSplit.UI.Common.Wizard;
using CalraVia.IRSplit.Wizard.Controllers;
using CalraVia.IRSplit.Wizard.Steps;
using Xunit;

namespace CalraVia.IRSplit.Tests.Wizard
{
    /// <summary>
    /// The capture wizards as WaveFormsEditor opens them, driven through their WizardForm buttons
    /// against the stand-ins: the PelsaRio device (stubs/PelsaRioDevice) and the IR receiver
    /// (stubs/IrReceiver) for live and multi capture, a file of durations for the file capture.
    /// They run in the "Database" collection, alone, because they add waves to the installed
    /// database and share the capture service and engine singletons.
    /// </summary>
    [Collection("Database")]
    public class CaptureWizardTests : IDisposable
    {
        /// <summary>
        /// Two ten-entry duration lists that differ at the first and sixth entries, so a capture of
        /// one never matches the other.
        /// </summary>
        private static readonly int[] ms_wave = { 9000, 4500, 560, 1690, 560, 560, 560, 1690, 560, 40000 };
        private static readonly int[] ms_otherWave = { 4500, 4500, 560, 1690, 560, 1690, 560, 1690, 560, 40000 };

        /// <summary>
        /// This settings object is shared by the whole test environment, so whatever a test changes
        /// is saved here and put back in Dispose.
        /// </summary>
        private readonly AppSettings m_settings = CoreTestEnvironment.Settings;
        private readonly eWaveCaptureSource m_source;
        private readonly string m_pelsarioPort;
        private readonly string m_capturePort;
        private readonly List<string> m_files = new List<string>();

        public CaptureWizardTests()
        {
            CoreTestEnvironment.InjectInstalledDatabase();
            m_source = m_settings.WaveCaptureSource;
            m_pelsarioPort = m_settings.PelsarioPortName;
            m_capturePort = m_settings.WaveCapturePortName;
        }

        public void Dispose()
        {
            m_settings.WaveCaptureSource = m_source;
            // A port name is restored only if one was set before; when the saved name is null or
            // empty, the name a test set stays.
            if (!String.IsNullOrEmpty(m_pelsarioPort)) { m_settings.PelsarioPortName = m_pelsarioPort; }
            if (!String.IsNullOrEmpty(m_capturePort)) { m_settings.WaveCapturePortName = m_capturePort; }
            // Deletes every file _WaveFile created for this test, including one whose content the
            // test rewrote.
            m_files.ForEach(File.Delete);
        }

        #region Helpers

        private string _WaveFile(int[] durations)
        {
            // The GUID in "N" format is 32 hex digits without dashes, so repeated calls never
            // reuse a name in the temp folder.
            var file = Path.Combine(CoreTestEnvironment.TempFolder, "wave-" + Guid.NewGuid().ToString("N") + ".txt");
            // Writes one duration per line, so {9000, 4500} becomes the lines "9000" and "4500",
            // the format the file capture reads.
            File.WriteAllLines(file, durations.Select(d => d.ToString()));
            m_files.Add(file);
            return file;
        }

        private static IEnumerable<Control> _All(Control parent)
        {
            // Walks the tree depth first, yielding each control before all of its descendants.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(_All(c)));
        }

        private static WizardStep _Shown(Form form)
        {
            // Takes the first WizardStep found as the shown one and returns null before any step
            // is present, which the "is" checks passed to PumpUntil read as not yet.
            return _All(form).OfType<WizardStep>().FirstOrDefault();
        }

        private static Button _Button(Form form, string text)
        {
            // Single throws when no button or more than one button has this exact text, so a
            // renamed or duplicated button fails here.
            return _All(form).OfType<Button>().Single(b => b.Text == text);
        }

        private static void _Click(Form form, string text)
        {
            Button button = _Button(form, text);
            // PerformClick does nothing on a disabled button, so without this check a blocked step
            // would let the test go on silently.
            Assert.True(button.Enabled, text + " is disabled");
            button.PerformClick();
        }

        private static T _Find<T>(Control parent, string name) where T : Control
        {
            // Matches Control.Name, not the displayed text.
            return _All(parent).OfType<T>().Single(c => c.Name == name);
        }

        /// <summary>
        /// Fills the search tags step as a user would: the first mode, temperature, fan and swing.
        /// </summary>
        private static void _ChooseFirstTags(WizardStep step)
        {
            foreach (var name in new[] { "cbMode", "cbTemperature", "cbFanSpeed", "cbSwing" })
            {
                // Index 0 is the first item of each list; the live capture test expects the first
                // mode to be Cool.
                _Find<ComboBox>(step, name).SelectedIndex = 0;
            }
        }

        private static void _AssertSameDurations(int[] expected, WaveForm wave)
        {
            // Compares the whole sequence in order, so the wave must have the same count and
            // values as the list written to the file.
            Assert.Equal(expected, wave.OnOffSegments.GetDurations());
        }

        #endregion

        [Fact]
        public void LiveCapture_PelsarioSource_TwoEqualCaptures_AddTheTaggedWave()
        {
            Model model = CoreTestEnvironment.NewModel();
            using (var device = PelsaRioDeviceStandIn.Start("--wave " + _WaveFile(ms_wave)))
            {
                m_settings.WaveCaptureSource = eWaveCaptureSource.Pelsario;
                // Set before the controller is built, so the wizard opens the device's port.
                m_settings.PelsarioPortName = device.PortName;
                using (var form = new WizardForm(new CaptureWaveWizController(model)))
                {
                    form.Show();
                    Assert.IsType<BeforeCaptureFirstWaveStep>(_Shown(form));
                    _Click(form, "Next >");
                    // The second capture step appears only once the first capture has finished,
                    // which may take up to PumpUntil's default 20 seconds.
                    Assert.True(UICommonCollection.PumpUntil(() => _Shown(form) is BeforeCaptureSecondWaveStep), "first capture");
                    _Click(form, "Next >");
                    Assert.True(UICommonCollection.PumpUntil(() => _Shown(form) is SetWaveSearchTagsStep), "second capture");

                    WizardStep step = _Shown(form);
                    // Finish stays disabled while the description and the four tags are empty.
                    Assert.False(_Button(form, "Finish").Enabled);
                    _Find<TextBox>(step, "txtDescription").Text = "cool wave";
                    _ChooseFirstTags(step);
                    // The controller hears the last step's changes, so Finish follows the tags.
                    _Click(form, "Finish");
                    // Finish may hide the form only after further work, so the test waits for it.
                    Assert.True(UICommonCollection.PumpUntil(() => !form.Visible));
                }
            }

            WaveForm wave = model.WaveForms.Single();
            Assert.Equal("cool wave", wave.Description);
            _AssertSameDurations(ms_wave, wave);
            // The mode tag holds an EnumTagValue whose literal Id is compared with the int value
            // of eModeId.Cool.
            var mode = (EnumTagValue)wave.SearchTags.GetTag(eTagTypeId.Mode).Value;
            Assert.Equal((int)eModeId.Cool, mode.TagLiteral.Id);
            // Mode, temperature, fan speed and swing make four tags.
            Assert.Equal(4, wave.SearchTags.Count());
        }

        [Fact]
        public void LiveCapture_SerialPortSource_CapturesThatDiffer_AreRefused()
        {
            Model model = CoreTestEnvironment.NewModel();
            // A link named COM… in the working directory: a port name the capture settings accept.
            string link = "COMWIZ" + Process.GetCurrentProcess().Id;
            m_settings.WaveCaptureSource = eWaveCaptureSource.SerialPort;
            m_settings.WaveCapturePortName = link;
            // The variable is reassigned during the test, so the finally block disposes whichever
            // receiver is current.
            var receiver = new IrReceiverStandIn(ms_wave, link);
            try
            {
                using (var form = new WizardForm(new CaptureWaveWizController(model)))
                {
                    form.Show();
                    _Click(form, "Next >");
                    Assert.True(UICommonCollection.PumpUntil(() => _Shown(form) is BeforeCaptureSecondWaveStep), "first capture");

                    // The remote control now sends another wave.
                    receiver.Dispose();
                    receiver = new IrReceiverStandIn(ms_otherWave, link);
                    _Click(form, "Next >");
                    // Because the two captures differ, the wizard shows a MessageStep instead of
                    // the tags step.
                    Assert.True(UICommonCollection.PumpUntil(() => _Shown(form) is MessageStep), "second capture");

                    var message = (MessageStep)_Shown(form);
                    // The message's BackStep returns to the second capture, so the user can
                    // capture again.
                    Assert.IsType<BeforeCaptureSecondWaveStep>(message.BackStep);
                    Assert.False(_Button(form, "Finish").Enabled);
                    _Click(form, "< Back");
                    Assert.IsType<BeforeCaptureSecondWaveStep>(_Shown(form));
                    _Click(form, "Cancel");
                    Assert.True(UICommonCollection.PumpUntil(() => !form.Visible));
                }
            }
            finally
            {
                receiver.Dispose();
            }

            // The captures never matched and the wizard was cancelled, so no wave was added.
            Assert.Empty(model.WaveForms);
        }

        [Fact]
        public void FileCapture_FileOfDurations_BecomesAWaveAndASecondCopyIsReported()
        {
            Model model = CoreTestEnvironment.NewModel();
            string file = _WaveFile(ms_wave);

            // The first run adds the wave, and the second feeds the same file again to reach the
            // duplicate warning.
            for (int run = 0; run < 2; run++)
            {
                using (var form = new WizardForm(new CaptureWaveFromFileWizController(model)))
                {
                    form.Show();
                    // Next stays disabled until a file name is entered.
                    Assert.False(_Button(form, "Next >").Enabled);
                    _Find<TextBox>(_Shown(form), "txtFileName").Text = file;
                    _Click(form, "Next >");

                    WizardStep step = _Shown(form);
                    // The description defaults to the file name without its folder.
                    Assert.Equal(Path.GetFileName(file), _Find<TextBox>(step, "txtDescription").Text);
                    // Finish waits for complete search tags, which it reads.
                    Assert.False(_Button(form, "Finish").Enabled);
                    _ChooseFirstTags(step);
                    _Click(form, "Finish");

                    if (run == 0)
                    {
                        // No pumping here: on the first run the test expects Finish to have hidden
                        // the form already.
                        Assert.False(form.Visible);
                    }
                    else
                    {
                        // The same wave again: the wizard warns and the user cancels.
                        Assert.IsType<MessageStep>(_Shown(form));
                        _Click(form, "Cancel");
                        Assert.True(UICommonCollection.PumpUntil(() => !form.Visible));
                    }
                }
            }

            // A blank line is no duration: the wizard says so, and Back leads to the file again.
            string blankLine = _WaveFile(ms_wave);
            // Reusing a tracked file keeps it in the list for deletion in Dispose, and the empty
            // middle line makes the content invalid.
            File.WriteAllText(blankLine, "9000\n\n4500\n");
            using (var form = new WizardForm(new CaptureWaveFromFileWizController(model)))
            {
                form.Show();
                _Find<TextBox>(_Shown(form), "txtFileName").Text = blankLine;
                _Click(form, "Next >");
                _ChooseFirstTags(_Shown(form));
                // The tags step lets Finish through, and the blank line is reported only after
                // this click.
                _Click(form, "Finish");
                Assert.IsType<MessageStep>(_Shown(form));
                _Click(form, "< Back");
                // Back from this message returns to the file step, not the tags step.
                Assert.IsType<LoadWaveFromFileStep>(_Shown(form));
                _Click(form, "Cancel");
            }

            // Only the first run's wave remains, since the duplicate was cancelled and the file
            // with the blank line was refused.
            WaveForm wave = model.WaveForms.Single();
            Assert.Equal(Path.GetFileName(file), wave.Description);
            _AssertSameDurations(ms_wave, wave);
        }

        [Fact]
        public void MultiCapture_OneGroupCapturedTwice_AddsAWavePerFanSpeed()
        {
            Model model = CoreTestEnvironment.NewModel();
            ModeCapability cool = model.ModeCapabilities[eModeId.Cool];
            // One group: cool without set point or swing, three fan speeds.
            cool.TemperatureSetpointAvailable = false;
            cool.SwingAvailable = false;
            cool.FanAutoAvailable = true;
            cool.FanSlowSpeedAvailable = true;
            cool.FanHighSpeedAvailable = true;
            cool.FanMediumAvailable = false;
            cool.FanSilentAvailable = false;
            var groups = MultiCaptureGroupsFactory.CreateMultiCaptureGroups(model);
            // Single asserts there is one group, and its three entries are one per available fan
            // speed: auto, slow and high.
            Assert.Equal(3, groups.Single().Count);

            using (var device = PelsaRioDeviceStandIn.Start("--wave " + _WaveFile(ms_wave)))
            {
                m_settings.WaveCaptureSource = eWaveCaptureSource.Pelsario;
                m_settings.PelsarioPortName = device.PortName;
                // Behind the multi-capture policy, as WaveFormsEditor opens it.
                using (var form = new WizardForm(new MultiCaptureWaveWizController(model, groups)))
                {
                    form.Show();
                    Assert.IsType<BeforeCaptureWaveGroupStep>(_Shown(form));
                    _Click(form, "Next >");
                    // The longer timeout leaves room to capture every entry of the group in one
                    // pass.
                    Assert.True(UICommonCollection.PumpUntil(() => _Shown(form) is BeforeValidateWaveGroupStep, 30000), "first pass");
                    _Click(form, "Next >");
                    // The validation pass captures the group again, and Finish becomes enabled
                    // once it is done.
                    Assert.True(UICommonCollection.PumpUntil(() => _Button(form, "Finish").Enabled, 30000), "validation pass");
                    _Click(form, "Finish");
                    Assert.True(UICommonCollection.PumpUntil(() => !form.Visible));
                }
            }

            Assert.Equal(3, model.WaveForms.Count);
            var fans = model.WaveForms.Select(w => ((EnumTagValue)w.SearchTags.GetTag(eTagTypeId.FanSpeed).Value).TagLiteral.Id);
            // Both sides are sorted, so the order in which the waves were added doesn't matter.
            Assert.Equal(new[] { eFanSpeed.Auto, eFanSpeed.Low, eFanSpeed.High }.Select(f => (int)f).OrderBy(i => i), fans.OrderBy(i => i));
            // The device sends the same wave for every entry, so checking one wave covers the
            // durations.
            _AssertSameDurations(ms_wave, model.WaveForms[0]);
        }

        [Fact]
        public void MultiCapture_CloseBox_CancelsThroughTheController()
        {
            Model model = CoreTestEnvironment.NewModel();
            // No port is set, since the form is closed before any capture starts.
            m_settings.WaveCaptureSource = eWaveCaptureSource.Pelsario;
            using (var form = new WizardForm(new MultiCaptureWaveWizController(model, MultiCaptureGroupsFactory.CreateMultiCaptureGroups(model))))
            {
                form.Show();
                form.Close();

                // The controller's Cancel shows the final report first; Finish on it closes.
                Assert.True(UICommonCollection.PumpUntil(() => _Shown(form) is MessageStep), "close box");
                // The form is still visible, because Close went through the controller, which
                // shows its report instead of closing.
                Assert.True(form.Visible);
                _Click(form, "Finish");
                // No pumping: Finish on the report closes the form at once.
                Assert.False(form.Visible);
            }
        }
    }
}
