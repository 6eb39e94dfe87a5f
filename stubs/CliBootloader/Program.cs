// STAND-IN: the command-line bootloader tool that FirmwareUpdateService (004) starts beside the
// program as CliBootloader.exe (or FakeFwUpdater.exe). It does not talk to a device: it reads the
// Intel HEX file it is given, checks every record, "programs" the data into a memory image while
// printing "PRG|<percent>" lines, then reads the file again and verifies it against that image while
// printing "VRF|<percent>" lines. Exit codes are those the service knows: 0 ok, 2 file not found,
// 3 invalid file, 7 wrong usage, 9 verification failed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CliBootloader
{
    internal static class Program
    {
        private const int k_ok = 0;
        private const int k_fileNotFound = 2;
        private const int k_invalidFile = 3;
        private const int k_errorUsage = 7;
        private const int k_verificationFailed = 9;

        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: CliBootloader <file.hex>");
                return k_errorUsage;
            }
            if (!File.Exists(args[0]))
            {
                Console.Error.WriteLine("file not found: " + args[0]);
                return k_fileNotFound;
            }

            string[] lines = File.ReadAllLines(args[0]);
            var image = new Dictionary<uint, byte>();
            if (!_Pass(lines, "PRG", image, false))
            {
                return k_invalidFile;
            }
            return _Pass(lines, "VRF", image, true) ? k_ok : k_verificationFailed;
        }

        /// <summary>
        /// Goes through the records once: writes their data into the image, or compares them with it
        /// when verifying. Returns false on a bad record (or a mismatch when verifying).
        /// </summary>
        private static bool _Pass(string[] lines, string tag, Dictionary<uint, byte> image, bool verify)
        {
            uint baseAddress = 0;
            bool eof = false;
            int lastPercent = -1;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                byte[] rec = eof ? null : _ParseRecord(line);
                if (rec == null)
                {
                    Console.Error.WriteLine("invalid record at line " + (i + 1));
                    return false;
                }
                int count = rec[0];
                uint address = (uint)((rec[1] << 8) | rec[2]);
                switch (rec[3])
                {
                    case 0x00:
                        for (int b = 0; b < count; b++)
                        {
                            uint a = baseAddress + address + (uint)b;
                            byte written;
                            if (!verify)
                            {
                                image[a] = rec[4 + b];
                            }
                            else if (!image.TryGetValue(a, out written) || written != rec[4 + b])
                            {
                                Console.Error.WriteLine("verify failed at address " + a.ToString("X8"));
                                return false;
                            }
                        }
                        break;
                    case 0x01:
                        eof = true;
                        break;
                    case 0x02:
                        if (count != 2) return false;
                        baseAddress = (uint)((rec[4] << 8) | rec[5]) << 4;
                        break;
                    case 0x04:
                        if (count != 2) return false;
                        baseAddress = (uint)((rec[4] << 8) | rec[5]) << 16;
                        break;
                    case 0x03:
                    case 0x05:
                        if (count != 4) return false;
                        break;
                    default:
                        Console.Error.WriteLine("unknown record type at line " + (i + 1));
                        return false;
                }
                int percent = (i + 1) * 100 / lines.Length;
                if (percent != lastPercent)
                {
                    Console.WriteLine(tag + "|" + percent);
                    lastPercent = percent;
                }
            }
            if (!eof)
            {
                Console.Error.WriteLine("missing end-of-file record");
            }
            return eof;
        }

        /// <summary>
        /// Decodes ":LLAAAATT[DD...]CC" into its bytes (without the checksum), or null when the
        /// record is malformed or its checksum is wrong.
        /// </summary>
        private static byte[] _ParseRecord(string line)
        {
            if (line[0] != ':' || line.Length < 11 || (line.Length - 1) % 2 != 0)
            {
                return null;
            }
            var bytes = new byte[(line.Length - 1) / 2];
            int sum = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!byte.TryParse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
                {
                    return null;
                }
                sum += bytes[i];
            }
            if (bytes[0] != bytes.Length - 5 || (sum & 0xFF) != 0)
            {
                return null;
            }
            var record = new byte[bytes.Length - 1];
            Array.Copy(bytes, record, record.Length);
            return record;
        }
    }
}
