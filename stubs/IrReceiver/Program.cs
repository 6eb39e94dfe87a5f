// STAND-IN: the IR receiver that SerialPortWaveCaptureImpl (004) reads at 57600 8N1. It is not the
// hardware: it owns the master end of a pseudo-terminal and links the slave end to a serial-port
// name (e.g. /dev/ttyUSB0, where Mono's SerialPort.GetPortNames() looks). Each time the program
// opens that port (a capture starts), it sends the wave it was given, a file of durations in µs, one
// per line, as the receiver does: an idle "Time=" line first, one "Time=<µs>" line per duration,
// then "Number of code=<n>". The pty is the PelsaRio stand-in's (stubs/PelsaRioDevice/Pty.cs).
// Mono's SerialPort needs stubs/ptyshim preloaded to open a pty.
// Usage: mono IrReceiver.exe <port link> <wave file>
using System;
using System.IO;
using System.Text;
using System.Threading;
using PelsaRioDevice;

namespace IrReceiver
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: IrReceiver <port link> <wave file>");
                return 2;
            }
            string link = args[0];
            byte[] message = Encoding.ASCII.GetBytes(_BuildMessage(File.ReadAllLines(args[1])));

            // The slave is not held here, so that the master sees a hang-up until the program opens it.
            var pty = new Pty(false);
            pty.Link(link);
            Console.WriteLine("IR receiver on " + link + " -> " + pty.SlaveName);

            var buffer = new byte[4096];
            bool wasOpen = false;
            while (true)
            {
                pty.Read(buffer, 100);
                if (pty.IsOpen && !wasOpen)
                {
                    // The capture clears the port's input right after opening it: wait for that.
                    Thread.Sleep(500);
                    pty.Write(message);
                    Console.WriteLine("wave sent");
                }
                wasOpen = pty.IsOpen;
            }
        }

        private static string _BuildMessage(string[] durations)
        {
            var sb = new StringBuilder();
            int count = 0;
            // The first value is the idle time before the first edge; the receiver always sends it.
            sb.Append("Time=100000\r\n");
            foreach (string line in durations)
            {
                int duration;
                if (int.TryParse(line.Trim(), out duration))
                {
                    sb.Append("Time=" + duration + "\r\n");
                    count++;
                }
            }
            sb.Append("Number of code=" + count + "\r\n");
            return sb.ToString();
        }
    }
}
