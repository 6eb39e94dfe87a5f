using System;
using System.IO;

namespace Nit.CalraVia.Common.Logger
{
	/// <summary>
	/// Traffic log of the PelsaRio link: one line per event, appended to a file in the temporary
	/// folder. The core writes to it only when it is opened with logging on.
	/// </summary>
	public static class Log
	{
		static readonly object ms_locker = new object();

		public static string PathLogFile()
		{
			return Path.Combine(Path.GetTempPath(), "PelsaRio.log");
		}

		public static void Write(string text)
		{
			lock (ms_locker)
			{
				File.AppendAllText(PathLogFile(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + text + Environment.NewLine);
			}
		}
	}
}
