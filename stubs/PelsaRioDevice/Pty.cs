// Stand-in part: the pseudo-terminal on which the PelsaRio device (see Program.cs) and the IR receiver
// (stubs/IrReceiver, which compiles this file too) play their hardware.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace PelsaRioDevice
{
	/// <summary>
	/// The device end (master) of a pseudo-terminal pair; the program opens the other end
	/// (SlaveName) as a serial port. The slave is kept open here too, so that the master never sees
	/// a hang-up while the program closes and reopens its port; unless holdSlave is false: then
	/// IsOpen tells, after each Read, whether the program has the port open.
	/// </summary>
	class Pty
	{
		[StructLayout(LayoutKind.Sequential)]
		struct PollFd
		{
			public int fd;
			public short events;
			public short revents;
		}

		const int O_RDWR = 2;
		const int O_NOCTTY = 0x100;
		const short POLLIN = 1;
		const short POLLHUP = 16;

		[DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
		[DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
		[DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
		[DllImport("libc")] static extern IntPtr ptsname(int fd);
		[DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
		[DllImport("libc", SetLastError = true)] static extern int close(int fd);
		[DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
		[DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
		[DllImport("libc", SetLastError = true)] static extern int poll([In, Out] PollFd[] fds, uint count, int timeout);
		[DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
		[DllImport("libc")] static extern void cfmakeraw(byte[] termios);
		[DllImport("libc")] static extern int tcsetattr(int fd, int actions, byte[] termios);
		[DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);

		readonly int m_master;
		readonly int m_slave;

		internal Pty(bool holdSlave = true)
		{
			m_master = posix_openpt(O_RDWR | O_NOCTTY);
			if (m_master < 0 || grantpt(m_master) != 0 || unlockpt(m_master) != 0)
			{
				throw new IOException("Cannot create a pseudo-terminal (errno " + Marshal.GetLastWin32Error() + ")");
			}
			SlaveName = Marshal.PtrToStringAnsi(ptsname(m_master));
			m_slave = open(SlaveName, O_RDWR | O_NOCTTY);

			// Raw line: no echo, no line editing, every byte passes unchanged.
			var termios = new byte[256];
			tcgetattr(m_slave, termios);
			cfmakeraw(termios);
			tcsetattr(m_slave, 0, termios);
			if (!holdSlave)
			{
				close(m_slave);
			}
		}

		internal string SlaveName { get; private set; }

		/// <summary>
		/// False while nobody has the slave open (a hang-up), as the last Read found.
		/// </summary>
		internal bool IsOpen { get; private set; }

		/// <summary>
		/// Makes link (e.g. /dev/ttyACM0) point at the slave, replacing what was there.
		/// </summary>
		internal void Link(string link)
		{
			File.Delete(link);
			if (symlink(SlaveName, link) != 0)
			{
				throw new IOException("Cannot create the link " + link + " (errno " + Marshal.GetLastWin32Error() + ")");
			}
		}

		/// <summary>
		/// Waits up to timeout milliseconds for bytes; returns how many were read (0: none).
		/// </summary>
		internal int Read(byte[] buffer, int timeout)
		{
			var fds = new[] { new PollFd { fd = m_master, events = POLLIN } };
			var ready = poll(fds, 1, timeout);
			IsOpen = (fds[0].revents & POLLHUP) == 0;
			if (ready <= 0)
			{
				return 0;
			}
			var count = (int)read(m_master, buffer, (IntPtr)buffer.Length);
			if (count < 0)
			{
				Thread.Sleep(timeout);
				return 0;
			}
			return count;
		}

		internal void Write(byte[] data)
		{
			write(m_master, data, (IntPtr)data.Length);
		}
	}
}
