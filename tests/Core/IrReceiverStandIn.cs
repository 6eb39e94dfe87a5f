using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace CalraVia.IRSplit.Tests.Core
{
    /// <summary>
    /// Test helper: starts the IR receiver stand-in (stubs/IrReceiver) on a pty linked at a
    /// temporary path (or at the given link), sending the given durations each time the port is
    /// opened.
    /// </summary>
    internal sealed class IrReceiverStandIn : IDisposable
    {
        private readonly Process m_process;
        private readonly string m_waveFile = Path.GetTempFileName();

        public IrReceiverStandIn(int[] durations, string link = null)
        {
            // A Guid in the name keeps the links of several instances apart.
            PortName = link ?? Path.Combine(Path.GetTempPath(), "ttyIR" + Guid.NewGuid().ToString("N"));
            File.WriteAllLines(m_waveFile, Array.ConvertAll(durations, d => d.ToString()));
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IrReceiver.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + PortName + " " + m_waveFile);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            m_process = Process.Start(info);
            var ready = new ManualResetEvent(false);
            m_process.OutputDataReceived += (sender, e) => ready.Set();
            m_process.BeginOutputReadLine();
            // On timeout, Dispose runs before the throw, so no process or files are left behind.
            if (!ready.WaitOne(20000))
            {
                Dispose();
                throw new InvalidOperationException("The IR receiver stand-in did not start");
            }
        }

        public string PortName { get; private set; }

        public void Dispose()
        {
            // Kill throws InvalidOperationException once the process has exited. That exception is
            // swallowed so that the files below are still deleted.
            try
            {
                m_process.Kill();
                m_process.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
            File.Delete(PortName);
            File.Delete(m_waveFile);
        }
    }
}
