// Stand-in for the PelsaRio device (hardware): plays the device on a pseudo-terminal, see Program.cs.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.Network.PelsaRio.Settings;

namespace PelsaRioDevice
{
	/// <summary>
	/// Stand-in for the PelsaRio device (hardware): it plays the device on the master end of a
	/// pseudo-terminal pair, and the program opens the slave end as an ordinary serial port (under
	/// Mono with stubs/ptyshim preloaded). Requests are recognised and replies built with the
	/// project's own MessageHelper and MessageFactory, frames are cut with the same code as the
	/// program's Core. One line per event goes to the standard output; the first is
	/// "READY &lt;port&gt;".
	///
	/// PelsaRioDevice.exe [--link PATH] [--model N] [--brand N] [--line N] [--fw V.R.B] [--hw V.R.B]
	///                    [--image FILE] [--wave FILE] [--acquisition N] [--silent]
	///   --link         a link to the port, e.g. /dev/ttyACM0, where SerialPort.GetPortNames() finds it
	///   --model/--brand/--line  identity (default 0x1C01, 1, 0x0F: the program's own settings)
	///   --fw, --hw     firmware and hardware versions (default 1.0.0)
	///   --image        file the downloaded project image is written to
	///   --wave         durations, one per line, sent on a capture (default: the last wave played)
	///   --acquisition  acquisition result sent on a capture (default 101, success)
	///   --silent       the port exists but nothing answers (no device)
	/// </summary>
	class Program
	{
		class Identity : IPelsarioSettings
		{
			public ushort ObjectModel { get; set; }
			public byte BrandCode { get; set; }
			public byte LineCode { get; set; }
		}

		static int Main(string[] args)
		{
			var identity = new Identity { ObjectModel = 0x1C01, BrandCode = 1, LineCode = 0x0F };
			var device = new Device();
			string link = null;
			var silent = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--link": link = args[++i]; break;
					case "--model": identity.ObjectModel = (ushort)_ParseNumber(args[++i]); break;
					case "--brand": identity.BrandCode = (byte)_ParseNumber(args[++i]); break;
					case "--line": identity.LineCode = (byte)_ParseNumber(args[++i]); break;
					case "--fw": device.FirmwareVersion = Version.Parse(args[++i]); break;
					case "--hw": device.HardwareVersion = Version.Parse(args[++i]); break;
					case "--image": device.ImageFile = args[++i]; break;
					case "--wave": device.Wave = File.ReadAllLines(args[++i]).Where(l => l.Trim().Length > 0).Select(l => int.Parse(l.Trim())).ToArray(); break;
					case "--acquisition": device.AcquisitionResult = (ushort)_ParseNumber(args[++i]); break;
					case "--silent": silent = true; break;
					default:
						Console.Error.WriteLine("Unknown argument: " + args[i]);
						return 2;
				}
			}

			PelsarioSettings.Initialize(identity);
			device.Identity = identity;

			var files = new ResourceManager("CalraVia.IRSplit.Network.Resx.Files", typeof(OperationEngine).Assembly);
			var pty = new Pty();
			var port = pty.SlaveName;
			if (link != null)
			{
				pty.Link(link);
				port = link;
				Console.CancelKeyPress += (s, e) => File.Delete(link);
			}
			Device.Say("READY " + port);
			device.Run(pty, files.GetString("PelsaRio_config"), silent);
			return 0;
		}

		static int _ParseNumber(string text)
		{
			return text.StartsWith("0x") ? int.Parse(text.Substring(2), NumberStyles.HexNumber) : int.Parse(text);
		}
	}
}
