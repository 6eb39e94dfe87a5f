using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.Network.PelsaRio.Settings;

namespace CalraVia.IRSplit.Tests.Device
{
    /// <summary>
    /// Test helper: starts the PelsaRio device stand-in (stubs/PelsaRioDevice) on a pty of its own.
    ///
    ///     [Collection(PelsaRioDeviceStandIn.Collection)]       // tests sharing the engine singletons run one at a time
    ///     ...
    ///     PelsaRioDeviceStandIn.InitializeSettings();           // PelsarioSettings as the program's start does
    ///     using (var device = PelsaRioDeviceStandIn.Start("--fw 2.3.4"))
    ///     {
    ///         var result = PelsaRioDeviceStandIn.Run(new DeviceInfoRequestEngine(), device.PortName, null);
    ///         Assert.NotNull(device.WaitForLine("HWVERSION"));
    ///     }
    ///
    /// Start(arguments, link): arguments as on the stand-in's command line (--model, --brand, --line, --fw,
    /// --hw, --image FILE, --wave FILE, --acquisition N, --silent; see stubs/PelsaRioDevice/Program.cs).
    /// With a link (e.g. "/dev/ttyACM7") the port also appears in SerialPort.GetPortNames(), and PortName
    /// is the link; the link is removed on Dispose. WaitForLine(prefix) returns the first line the stand-in
    /// printed that starts with prefix (one line per request it handled), or null after the timeout.
    /// The test host has stubs/ptyshim preloaded (tests/Device/Device.targets sets LD_PRELOAD through the
    /// run settings), which lets Mono's SerialPort open the pty.
    /// </summary>
    public sealed class PelsaRioDeviceStandIn : IDisposable
    {
        public const string Collection = "PelsaRio device";

        /// <summary>
        /// The identity of AppSettings (object model IRCUBE, brand 1, line Unsupported), which the
        /// stand-in has by default.
        /// </summary>
        class TestSettings : IPelsarioSettings
        {
            public ushort ObjectModel { get { return 0x1C01; } }
            public byte BrandCode { get { return 1; } }
            public byte LineCode { get { return 0x0F; } }
        }

        readonly Process m_process;
        readonly List<string> m_lines = new List<string>();
        readonly string m_link;

        PelsaRioDeviceStandIn(string arguments, string link)
        {
            m_link = link;
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PelsaRioDevice.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments + (link != null ? " --link " + link : ""));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            m_process = Process.Start(info);
            m_process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                {
                    lock (m_lines)
                    {
                        m_lines.Add(e.Data);
                        Monitor.PulseAll(m_lines);
                    }
                }
            };
            m_process.BeginOutputReadLine();

            var ready = WaitForLine("READY ", 20000);
            if (ready == null)
            {
                Dispose();
                throw new InvalidOperationException("The PelsaRio stand-in did not start");
            }
            PortName = ready.Substring("READY ".Length);
        }

        public static PelsaRioDeviceStandIn Start(string arguments = "", string link = null)
        {
            return new PelsaRioDeviceStandIn(arguments, link);
        }

        public static void InitializeSettings()
        {
            PelsarioSettings.Initialize(new TestSettings());
        }

        /// <summary>
        /// Starts the engine and waits for OperationCompleted; null when it does not start or end
        /// within the timeout.
        /// </summary>
        public static eOperationResult? Run(OperationEngine engine, string portName, object data, int timeout = 15000)
        {
            eOperationResult? result = null;
            var completed = new ManualResetEvent(false);
            EventHandler<EventArgs<eOperationResult>> handler = (sender, e) =>
            {
                result = e.Value;
                completed.Set();
            };
            engine.OperationCompleted += handler;
            try
            {
                if (!engine.StartOperation(portName, data) || !completed.WaitOne(timeout))
                {
                    return null;
                }
                return result;
            }
            finally
            {
                engine.OperationCompleted -= handler;
            }
        }

        public string PortName { get; private set; }

        public string WaitForLine(string prefix, int timeout = 5000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeout);
            lock (m_lines)
            {
                while (true)
                {
                    var line = m_lines.Find(l => l.StartsWith(prefix));
                    var left = deadline - DateTime.UtcNow;
                    if (line != null || left <= TimeSpan.Zero)
                    {
                        return line;
                    }
                    Monitor.Wait(m_lines, left);
                }
            }
        }

        public void Dispose()
        {
            try
            {
                m_process.Kill();
                m_process.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
            if (m_link != null)
            {
                File.Delete(m_link);
            }
        }
    }
}
