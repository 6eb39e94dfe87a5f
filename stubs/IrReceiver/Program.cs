// STAND-IN: the IR receiver that SerialPortWaveCaptureImpl (004) reads at 57600 8N1. It is not the
// hardware: it owns the master end of a pseudo-terminal and links the slave end to a serial-port
// name (e.g. /dev/ttyUSB0, where Mono's SerialPort.GetPortNames() looks). Each time the program
// opens that port (a capture starts), it sends the wave it was given, a file of durations in µs, one
// per line, as the receiver does: an idle "Time=" line first, one "Time=<µs>" line per duration,
// then "Number of code=<n>". Mono's SerialPort needs stubs/ptyshim preloaded to open a pty.
// Usage: mono IrReceiver.exe <port link> <wave file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace IrReceiver
{
    internal static class Program
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;
        private const short POLLHUP = 16;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int poll(ref PollFd fds, uint nfds, int timeout);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern int symlink(string target, string link);

        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: IrReceiver <port link> <wave file>");
                return 2;
            }
            string link = args[0];
            byte[] message = Encoding.ASCII.GetBytes(_BuildMessage(File.ReadAllLines(args[1])));

            int master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            {
                Console.Error.WriteLine("cannot open a pseudo-terminal");
                return 1;
            }
            string slave = Marshal.PtrToStringAnsi(ptsname(master));
            // Opened and closed once, so that the master sees a hang-up until the program opens it.
            close(open(slave, O_RDWR | O_NOCTTY));
            File.Delete(link);
            if (symlink(slave, link) != 0)
            {
                Console.Error.WriteLine("cannot link " + link + " to " + slave);
                return 1;
            }
            Console.WriteLine("IR receiver on " + link + " -> " + slave);

            var buffer = new byte[4096];
            bool wasOpen = false;
            while (true)
            {
                var pfd = new PollFd { fd = master, events = POLLIN };
                poll(ref pfd, 1, 100);
                bool isOpen = (pfd.revents & POLLHUP) == 0;
                if ((pfd.revents & POLLIN) != 0 && isOpen)
                {
                    read(master, buffer, (IntPtr)buffer.Length);
                }
                if (isOpen && !wasOpen)
                {
                    // The capture clears the port's input right after opening it: wait for that.
                    Thread.Sleep(500);
                    write(master, message, (IntPtr)message.Length);
                    Console.WriteLine("wave sent");
                }
                wasOpen = isOpen;
                if (!isOpen)
                {
                    Thread.Sleep(50);
                }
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
