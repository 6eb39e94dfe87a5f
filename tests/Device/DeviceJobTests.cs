/*
 * Runs the PelsaRio device engines end to end against a device started for each test by
 * PelsaRioDeviceStandIn.Start, with options given as a string. Each test opens the device in a
 * using block and runs one engine through PelsaRioDeviceStandIn.Run on the device's port. It then
 * reads the lines the device logged with WaitForLine to see which commands reached it, or with a
 * time limit that none did. Several engines are used through a shared Instance whose events
 * outlive the test, so handlers are added before a run and removed in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Network.PelsaRio;
using Xunit;

namespace CalraVia.IRSplit.Tests.Device
{
    /// <summary>
    /// The device operations of 006, run through the engines against the PelsaRio stand-in.
    /// </summary>
    [Collection(PelsaRioDeviceStandIn.Collection)]
    public class DeviceJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the settings are prepared before every
        /// test.
        /// </summary>
        public DeviceJobTests()
        {
            PelsaRioDeviceStandIn.InitializeSettings();
        }

        [Fact]
        public void TryConnect_DeviceOfTheConfiguredModel_IsOk()
        {
            using (var device = PelsaRioDeviceStandIn.Start())
            {
                // The port name is passed both as the port to open and as the operation's
                // argument.
                Assert.Equal(eOperationResult.Ok, PelsaRioDeviceStandIn.Run(new TryConnectEngine(), device.PortName, device.PortName));
            }
        }

        [Fact]
        public void TryConnect_DeviceOfAnotherModel_IsError()
        {
            // The device reports another model. The OBJECTMODEL query still reaches it, which is
            // how the mismatch is found, and the run ends with Error.
            using (var device = PelsaRioDeviceStandIn.Start("--model 0x1C02"))
            {
                Assert.Equal(eOperationResult.Error, PelsaRioDeviceStandIn.Run(new TryConnectEngine(), device.PortName, device.PortName));
                Assert.NotNull(device.WaitForLine("OBJECTMODEL"));
            }
        }

        [Fact]
        public void DeviceInfoRequest_ReturnsTheDeviceVersions()
        {
            using (var device = PelsaRioDeviceStandIn.Start("--fw 2.3.4 --hw 5.6.7"))
            {
                var engine = new DeviceInfoRequestEngine();

                Assert.Equal(eOperationResult.Ok, PelsaRioDeviceStandIn.Run(engine, device.PortName, null));
                // The --fw and --hw values come back parsed as three-part Version objects.
                Assert.Equal(new Version(2, 3, 4), engine.DeviceInfo.FirmwareVersion);
                Assert.Equal(new Version(5, 6, 7), engine.DeviceInfo.HardwareVersion);
            }
        }

        [Fact]
        public void EnterFwUpdateMode_DeviceAcknowledges_IsOk()
        {
            using (var device = PelsaRioDeviceStandIn.Start())
            {
                // Ok alone does not show the command was sent; the logged GO2FWUPDATE line does.
                Assert.Equal(eOperationResult.Ok, PelsaRioDeviceStandIn.Run(EnterFwUpdateModeEngine.Instance, device.PortName, null));
                Assert.NotNull(device.WaitForLine("GO2FWUPDATE"));
            }
        }

        [Fact]
        public void FwDatabaseDownload_DeviceHoldsTheImage_ProgressReachesOne()
        {
            var imageFile = Path.GetTempFileName();
            // 130 bytes of i*7 cut to a byte; for example, index 40 gives 280, stored as 24.
            var image = Enumerable.Range(0, 130).Select(i => (byte)(i * 7)).ToArray();
            var progress = new List<double>();
            EventHandler<OperationProgressEventArgs> onProgress = (s, e) => progress.Add(e.CompletionPercentage);
            // The engine is a shared instance, so the handler is removed in finally to keep later
            // runs from adding to this list.
            FwDatabaseDownloadEngine.Instance.OperationProgress += onProgress;
            try
            {
                using (var device = PelsaRioDeviceStandIn.Start("--image " + imageFile))
                {
                    Assert.Equal(eOperationResult.Ok, PelsaRioDeviceStandIn.Run(FwDatabaseDownloadEngine.Instance, device.PortName, image));
                    Assert.NotNull(device.WaitForLine("ENDCFG image"));
                }
                // The file is compared only after the using block has disposed the device.
                Assert.Equal(image, File.ReadAllBytes(imageFile));
                // Progress must end at 1.0 and never go down: sorting the values has to give back
                // the same sequence.
                Assert.Equal(1.0, progress.Last(), 6);
                Assert.Equal(progress.OrderBy(p => p), progress);
            }
            finally
            {
                FwDatabaseDownloadEngine.Instance.OperationProgress -= onProgress;
                File.Delete(imageFile);
            }
        }

        [Fact]
        public void WaveUpload_CapturedWaveIsTheDeviceWave()
        {
            var waveFile = Path.GetTempFileName();
            // The last duration, a gap of 70 ms, does not fit 16 bits in microseconds.
            var wave = Enumerable.Range(1, 100).Select(i => i * 130).Concat(new[] { 70000 }).ToArray();
            // The durations run 130, 260, ... 13000, then 70000, which is above 65535. They are
            // written one per line.
            File.WriteAllLines(waveFile, wave.Select(d => d.ToString()));
            IEnumerable<int> captured = null;
            EventHandler<EventArgs<IEnumerable<int>>> onData = (s, e) => captured = e.Value;
            WaveUploadEngine.Instance.DataReceived += onData;
            try
            {
                using (var device = PelsaRioDeviceStandIn.Start("--wave " + waveFile))
                {
                    Assert.Equal(eOperationResult.Ok, PelsaRioDeviceStandIn.Run(WaveUploadEngine.Instance, device.PortName, null));
                    // Released inside the using block, while the device is still present.
                    WaveUploadEngine.Instance.ReleaseResources();
                }
                // DataReceived handed over the captured durations, which must equal the file, the
                // 70000 gap included.
                Assert.Equal(wave, captured);
            }
            finally
            {
                WaveUploadEngine.Instance.DataReceived -= onData;
                File.Delete(waveFile);
            }
        }

        [Fact]
        public void WavePlayBack_DeviceHoldsThePlayedWaveAndCarrier()
        {
            // Fifty durations 210 ... 10500 and the same 70000 gap as in the capture test, here
            // going from the engine to the device.
            var wave = Enumerable.Range(1, 50).Select(i => i * 210).Concat(new[] { 70000 }).ToArray();
            using (var device = PelsaRioDeviceStandIn.Start())
            {
                Assert.Equal(eOperationResult.Ok, PelsaRioDeviceStandIn.Run(WavePlayBackEngine.Instance, device.PortName, wave));
                // The device logs the carrier and every played duration in order. 3800 comes from
                // the engine, not from this test.
                Assert.Equal("PLAYBACK carrier=3800 wave=" + string.Join(",", wave), device.WaitForLine("PLAYBACK"));
            }
        }

        [Fact]
        public void NoDeviceOnThePort_OperationEndsWithError()
        {
            using (var device = PelsaRioDeviceStandIn.Start("--silent"))
            {
                // With no answer from the device the operation ends with Error.
                Assert.Equal(eOperationResult.Error, PelsaRioDeviceStandIn.Run(new DeviceInfoRequestEngine(), device.PortName, null));
            }
        }

        [Fact]
        public void PortGoneAfterThePassedConnectCheck_OperationEndsWithError()
        {
            // The device is reached through the given path, which the thread below deletes.
            using (var device = PelsaRioDeviceStandIn.Start("", "/dev/ttyACM9"))
            {
                // The link goes once the device has answered the check, so the port cannot be opened again.
                var removeLink = new Thread(() => { if (device.WaitForLine("OBJECTMODEL") != null) File.Delete(device.PortName); });
                removeLink.Start();
                // Run returns the result while removeLink deletes the path once OBJECTMODEL
                // appears. Join ensures the thread has finished before the device is disposed.
                Assert.Equal(eOperationResult.Error, PelsaRioDeviceStandIn.Run(new DeviceInfoRequestEngine(), device.PortName, null));
                removeLink.Join();
                // FWVERSION does not reach the device within 500 ms, so nothing is sent after the
                // failed reopen.
                Assert.Null(device.WaitForLine("FWVERSION", 500));
            }
        }

        [Fact]
        public void StopOperation_DuringCapture_IsCancelledByUser_AndStopsTheDevice()
        {
            using (var device = PelsaRioDeviceStandIn.Start())
            {
                var engine = WaveUploadEngine.Instance;
                eOperationResult? result = null;
                var completed = new ManualResetEvent(false);
                // The result arrives through the event after StartOperation returns, so the test
                // waits on it with a 5 s limit.
                EventHandler<EventArgs<eOperationResult>> onCompleted = (s, e) => { result = e.Value; completed.Set(); };
                engine.OperationCompleted += onCompleted;
                try
                {
                    Assert.True(engine.StartOperation(device.PortName, null));
                    Assert.NotNull(device.WaitForLine("STARTCAPTURE"));
                    // Stopping once STARTCAPTURE has reached the device ends the run with
                    // CancelledByUser, and STOPCAPTURE is sent to the device.
                    engine.StopOperation();

                    Assert.True(completed.WaitOne(5000));
                    Assert.Equal(eOperationResult.CancelledByUser, result);
                    Assert.NotNull(device.WaitForLine("STOPCAPTURE"));
                }
                finally
                {
                    engine.OperationCompleted -= onCompleted;
                    engine.ReleaseResources();
                }
            }
        }
        [Fact]
        public void AfterAFailedConnectCheck_TheNextStartChecksAgain()
        {
            using (var device = PelsaRioDeviceStandIn.Start("--model 0x1C02"))
            {
                // Both runs end with Error and GO2FWUPDATE never arrives within 500 ms, so the
                // second start also stops at the model check.
                Assert.Equal(eOperationResult.Error, PelsaRioDeviceStandIn.Run(EnterFwUpdateModeEngine.Instance, device.PortName, null));
                Assert.Equal(eOperationResult.Error, PelsaRioDeviceStandIn.Run(EnterFwUpdateModeEngine.Instance, device.PortName, null));
                Assert.Null(device.WaitForLine("GO2FWUPDATE", 500));
            }
        }

        [Fact]
        public void StopOperation_DuringTheConnectCheck_NothingFollowsTheCheck()
        {
            using (var device = PelsaRioDeviceStandIn.Start())
            {
                var engine = WavePlayBackEngine.Instance;
                Assert.True(engine.StartOperation(device.PortName, new[] { 1000, 2000 }));
                // Stopping right after the start still lets the check reach the device.
                // TRANSFERBACK does not follow within 1.5 s, and the engine is no longer running.
                engine.StopOperation();

                Assert.NotNull(device.WaitForLine("OBJECTMODEL"));
                Assert.Null(device.WaitForLine("TRANSFERBACK", 1500));
                Assert.False(engine.IsRunning);
            }
        }
    }
}
