/*
 * Drives the jobs that touch settings and serial ports through the shared AppSettings and
 * Singleton services, waiting on their events as the windows do. Each job subscribes handlers that
 * store the result and set a ManualResetEvent. It starts the service, waits, and unsubscribes in
 * finally so later tests get no stale handlers. Settings changes are undone in finally because
 * CoreTestEnvironment hands every test the same AppSettings instance. The collection attribute
 * keeps these tests from running in parallel with other tests that start PelsaRioDeviceStandIn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Configuration;
using CalraVia.IRSplit.Common.Data;
using CalraVia.IRSplit.Common.IO;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.FwUpdate;
using CalraVia.IRSplit.Core.Globalization;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Core.WaveCapture;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.IO.Ports;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.Tests.Device;
using Ionic.Zip;
using Xunit;

namespace CalraVia.IRSplit.Tests.Core
{
    /// <summary>
    /// The jobs of 004 that use the settings and the serial ports: settings, wave capture (IR
    /// receiver and PelsaRio stand-ins), firmware update and port search.
    /// </summary>
    [Collection(PelsaRioDeviceStandIn.Collection)]
    public class CoreDeviceJobTests
    {
        /// <summary>
        /// Nine durations that IrReceiverStandIn sends directly and PelsaRioDeviceStandIn reads
        /// from a file, one per line. Either capture must return them unchanged.
        /// </summary>
        private static readonly int[] ms_wave = { 9000, 4500, 560, 1690, 560, 560, 560, 1690, 560 };

        /// <summary>
        /// The shared, once-initialised settings, so any change here is visible to the other tests
        /// until it is reset.
        /// </summary>
        private readonly AppSettings m_settings = CoreTestEnvironment.Settings;

        [Fact]
        public void Settings_ReadTheConfiguration_AndSaveTheUserChoices()
        {
            Assert.Equal(20, m_settings.SegmentClusterPercentageThreshold);
            Assert.True(m_settings.CompressFiles);
            Assert.Equal(1, m_settings.BrandCode);
            // The connection string's data source must be the file that CoreTestEnvironment copied
            // the database into, which the next assert confirms exists.
            Assert.Equal(AppSettings.GetDatabaseFilePath(), ConnectionStringHelper.TryExtractDataSourcePart(m_settings.ConnectionString));
            Assert.True(File.Exists(AppSettings.GetDatabaseFilePath()));

            // Setting Language also switches the thread's UI culture, as the check for it shows,
            // so the culture is saved here for restoring.
            var culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                m_settings.PelsarioPortName = "/dev/ttyACM0";
                m_settings.WaveCapturePortName = "COM4";
                m_settings.WaveCaptureSource = eWaveCaptureSource.SerialPort;
                // A fraction in AppSettings is stored as a percentage in the user settings: 0.25
                // is read back as 25.
                m_settings.WaveMatchTolerancePerc = 0.25;
                m_settings.Language = LanguageRepository.Instance.GetLanguage(eLanguageId.Italian);

                // A new instance reads what was saved, as the next start of the program does.
                var saved = new UserSettings();
                Assert.Equal("/dev/ttyACM0", saved.pelsarioComPort);
                Assert.Equal("COM4", saved.waveCaptureComPort);
                Assert.Equal("SerialPort", saved.waveCaptureSource);
                Assert.Equal(25, saved.percentageWaveMatchTolerance);
                var ini = new IniFileManager(Path.Combine(AppFolderManager.GetFolder(eAppFolderType.ApplicationData), "app.ini"));
                Assert.Equal("it", ini.GetString("Localization", "Language"));
                // The next start reads the language back from app.ini.
                Assert.Equal(eLanguageId.Italian, ((AppSettings)Activator.CreateInstance(typeof(AppSettings), true)).Language.Id);
                Assert.Equal("it", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                // Restores English, the original culture and default user settings, so later tests
                // see the configuration and not the values saved above.
                m_settings.Language = LanguageRepository.Instance.GetLanguage(eLanguageId.English);
                Thread.CurrentThread.CurrentUICulture = culture;
                UserSettings.Default.Reset();
            }
        }

        /// <summary>
        /// Runs one capture as the capture wizard does; returns the wave, or the error reason.
        /// </summary>
        private object _Capture(eWaveCaptureSource source, string portName, int timeout = 15000)
        {
            // The service takes its source from the settings, so the source must be set before
            // Start.
            m_settings.WaveCaptureSource = source;
            var service = Singleton<WaveCaptureService>.Instance;
            object result = null;
            var done = new ManualResetEvent(false);
            // Whichever event fires first fills result, either a wave or an error reason, and
            // releases the wait.
            EventHandler<EventArgs<OnOffSegmentList>> onWave = (s, e) => { result = e.Value; done.Set(); };
            EventHandler<EventArgs<eWaveCaptureErrorReason>> onError = (s, e) => { result = e.Value; done.Set(); };
            service.WaveFormReceived += onWave;
            service.ErrorOccurred += onError;
            try
            {
                service.Start(portName);
                // The return value is ignored: if nothing fires within the timeout, result stays
                // null and the caller's cast or comparison fails.
                done.WaitOne(timeout);
                // Stopping and releasing after every capture leaves the singleton service ready
                // for the next Start on another port.
                service.Stop();
                service.ReleaseResources();
                return result;
            }
            finally
            {
                service.WaveFormReceived -= onWave;
                service.ErrorOccurred -= onError;
            }
        }

        [Fact]
        public void WaveCapture_FromBothSources_DeliversTheGivenWave_AndTimesOutWithoutOne()
        {
            var expected = ms_wave;
            using (var receiver = new IrReceiverStandIn(ms_wave))
            {
                // If the service reports an error instead, the cast throws and the test fails.
                Assert.Equal(expected, ((OnOffSegmentList)_Capture(eWaveCaptureSource.SerialPort, receiver.PortName)).GetDurations());
            }

            string waveFile = Path.GetTempFileName();
            File.WriteAllLines(waveFile, ms_wave.Select(d => d.ToString()));
            using (var device = PelsaRioDeviceStandIn.Start("--wave " + waveFile))
            {
                Assert.Equal(expected, ((OnOffSegmentList)_Capture(eWaveCaptureSource.Pelsario, device.PortName)).GetDurations());
                Assert.NotNull(device.WaitForLine("CAPTURE"));
            }
            File.Delete(waveFile);

            using (var silentPort = PelsaRioDeviceStandIn.Start("--silent"))
            {
                // The silent port never answers. The wait is the service's own WaveCaptureTimeout
                // plus 10 seconds, so the service's Timeout error arrives before the wait ends.
                Assert.Equal(eWaveCaptureErrorReason.Timeout, _Capture(eWaveCaptureSource.SerialPort, silentPort.PortName, m_settings.WaveCaptureTimeout + 10000));
            }
        }

        /// <summary>
        /// A firmware package as the update menu opens it: a zip with the firmware password holding
        /// info.txt and, when given, one Intel HEX file.
        /// </summary>
        private static string _MakePackage(string hex)
        {
            // Format N gives 32 hex digits without hyphens, so each package path is unique.
            string package = Path.Combine(Path.GetTempPath(), "fw-" + Guid.NewGuid().ToString("N") + ".fwz");
            using (var zip = new ZipFile())
            {
                // In DotNetZip the password applies to entries added after it is set, so it comes
                // before AddEntry.
                zip.Password = PasswordRepository.FwUpdateFile;
                // FW_VER is parsed two digits per part: 020304 gives version 2.3.4, as asserted
                // below.
                zip.AddEntry("info.txt", "[ARTICOLO]=IRCUBE 1C01\r\n[FW_VER]=020304\r\n");
                // A null hex leaves only info.txt, which DecompressAndValidate rejects.
                if (hex != null)
                {
                    zip.AddEntry("pelsario_020304.hex", hex);
                }
                zip.Save(package);
            }
            return package;
        }

        [Fact]
        public void FirmwareUpdate_OfAPackage_RunsTheBootloaderAfterTheDeviceChecks()
        {
            using (var badPackage = new FwUpdateFileManager(_MakePackage(null)))
            {
                Assert.False(badPackage.DecompressAndValidate());
            }

            // Three Intel HEX records: two data records of 0x10 bytes and the end-of-file record.
            // The device is started reporting firmware 1.2.3.
            using (var package = new FwUpdateFileManager(_MakePackage(":10010000214601360121470136007EFE09D2190140\r\n:100110002146017E17C20001FF5F16002148011928\r\n:00000001FF\r\n")))
            using (var device = PelsaRioDeviceStandIn.Start("--fw 1.2.3"))
            {
                Assert.True(package.DecompressAndValidate());
                var info = new FwInfoFileParser(package.FwInfoFilePath);
                Assert.True(info.TryParse());
                Assert.Equal(new Version(2, 3, 4), info.FwVersion);
                Assert.Equal("IRCUBE 1C01", info.ProductId);

                var service = Singleton<FirmwareUpdateService>.Instance;
                DeviceInfo deviceInfo = null;
                var progress = new List<double>();
                bool? completed = null;
                var done = new ManualResetEvent(false);
                EventHandler<CancelableEventArgs<DeviceInfo>> onValidating = (s, e) => deviceInfo = e.Value;
                // Progress events may arrive on another thread, so the list is locked while
                // adding.
                EventHandler<EventArgs<double>> onProgress = (s, e) => { lock (progress) progress.Add(e.Value); };
                // completed stays null if the event never fires, and the wait then fails first.
                EventHandler<EventArgs<bool>> onCompleted = (s, e) => { completed = e.Value; done.Set(); };
                service.ValidatingDeviceInfo += onValidating;
                service.Progress += onProgress;
                service.Completed += onCompleted;
                try
                {
                    Assert.True(service.Start(device.PortName, package.HexFilePath, false));
                    Assert.True(done.WaitOne(30000));
                }
                finally
                {
                    service.ValidatingDeviceInfo -= onValidating;
                    service.Progress -= onProgress;
                    service.Completed -= onCompleted;
                }

                Assert.True(completed);
                // The validating event carries the device's reported firmware, read before the
                // update starts.
                Assert.Equal(new Version(1, 2, 3), deviceInfo.FirmwareVersion);
                // The device must have received the GO2FWUPDATE line, proving the service switched
                // it before flashing.
                Assert.NotNull(device.WaitForLine("GO2FWUPDATE"));
                // Sorting the list and comparing it with the original checks that progress never
                // goes down.
                Assert.Equal(progress.OrderBy(p => p), progress);
                // The last progress value must equal 1.0 to six decimal places.
                Assert.Equal(1.0, progress.Last(), 6);
            }
        }

        [Fact]
        public void PortSearch_FindsTheDevicePortAmongTheListedPorts()
        {
            // Devices other programs run on this machine may answer too.
            var otherPorts = SerialPortManager.GetAvailableComPorts();
            // PelsaRioDeviceStandIn opens /dev/ttyACM7, which must then be among the listed ports.
            using (var device = PelsaRioDeviceStandIn.Start("", "/dev/ttyACM7"))
            {
                Assert.Contains("/dev/ttyACM7", SerialPortManager.GetAvailableComPorts());
                string found = null;
                var done = new ManualResetEvent(false);
                EventHandler<EventArgs<string>> onCompleted = (s, e) => { found = e.Value; done.Set(); };
                SerialPortDiscoveryService.Completed += onCompleted;
                try
                {
                    SerialPortDiscoveryService.Start();
                    Assert.True(done.WaitOne(30000));
                }
                finally
                {
                    SerialPortDiscoveryService.Completed -= onCompleted;
                }
                // Accepts the device's port, or another /dev/ttyACM port that was already listed
                // before the device started. found is also used as the failure message.
                Assert.True(found == "/dev/ttyACM7" || (found.StartsWith("/dev/ttyACM") && otherPorts.Contains(found)), found);
            }
        }
    }
}
