using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Nit.Pelsario.Comm.Command;

// The device stand-in (stubs/PelsaRioDevice) cuts the frames of its end of the link with the same code.
[assembly: InternalsVisibleTo("PelsaRioDevice")]

namespace Nit.Pelsario.Comm.Core
{
	/// <summary>
	/// Cuts a byte stream into frames as the configuration describes them. Each
	/// &lt;naviDosFF FT=".." FC=".." PD="nbyte" len=".." FCS="nfcs"/&gt; entry of the configuration
	/// gives, for one frame type and function code (FC in hex, one or two bytes), the size of PD,
	/// the size of INFO (len="nfixed") or the number of PD bytes, at the end of PD, that hold the
	/// INFO size high byte first (len="nleng"), and the size of the checksum. Bytes that start no
	/// known frame are dropped.
	/// </summary>
	internal class FrameReader
	{
		class FrameDefinition
		{
			internal byte FT;
			internal byte[] FC;
			internal int PDSize;
			internal int FixedInfoSize;
			internal int LengthBytes;
			internal int FCSSize;

			internal int GetInfoSize(byte[] pd)
			{
				var size = FixedInfoSize;
				for (int i = PDSize - LengthBytes; i < PDSize; i++)
				{
					size = (size << 8) | pd[i];
				}
				return size;
			}
		}

		readonly List<FrameDefinition> m_definitions = new List<FrameDefinition>();
		readonly List<byte> m_buffer = new List<byte>();

		internal FrameReader(string configuration)
		{
			foreach (var element in XDocument.Parse(configuration).Root.Elements("naviDosFF"))
			{
				var len = (string)element.Attribute("len");
				var definition = new FrameDefinition();
				definition.FT = byte.Parse((string)element.Attribute("FT"), NumberStyles.HexNumber);
				definition.FC = _ParseHex((string)element.Attribute("FC"));
				definition.PDSize = _ParseSize(element, "PD", "byte");
				definition.FCSSize = _ParseSize(element, "FCS", "fcs");
				if (len.EndsWith("leng"))
				{
					definition.LengthBytes = int.Parse(len.Substring(0, len.Length - 4));
				}
				else
				{
					definition.FixedInfoSize = int.Parse(len.Substring(0, len.Length - 5));
				}
				m_definitions.Add(definition);
			}
		}

		internal void Reset()
		{
			m_buffer.Clear();
		}

		/// <summary>
		/// Adds the bytes received and returns the frames they complete; an incomplete frame waits
		/// for the next bytes.
		/// </summary>
		internal List<Message> Append(byte[] data, int count)
		{
			m_buffer.AddRange(data.Take(count));

			var frames = new List<Message>();
			while (m_buffer.Count > 0)
			{
				bool incomplete;
				var definition = _FindDefinition(out incomplete);
				if (definition == null)
				{
					if (incomplete)
					{
						break;
					}
					m_buffer.RemoveAt(0);
					continue;
				}

				var head = 1 + definition.FC.Length + definition.PDSize;
				if (m_buffer.Count < head)
				{
					break;
				}
				var pd = m_buffer.GetRange(1 + definition.FC.Length, definition.PDSize).ToArray();
				var infoSize = definition.GetInfoSize(pd);
				if (m_buffer.Count < head + infoSize + definition.FCSSize)
				{
					break;
				}

				var message = new Message();
				message.FieldFT = definition.FT;
				message.FieldFC = (byte[])definition.FC.Clone();
				message.FieldPD = pd;
				message.FieldINFO = m_buffer.GetRange(head, infoSize).ToArray();
				message.FieldFCS = m_buffer.GetRange(head + infoSize, definition.FCSSize).ToArray();
				m_buffer.RemoveRange(0, head + infoSize + definition.FCSSize);
				frames.Add(message);
			}
			return frames;
		}

		/// <summary>
		/// True when the checksum received matches the one computed over the frame.
		/// </summary>
		internal static bool HasValidFCS(Message message)
		{
			var bytes = message.ToByteArray();
			var body = bytes.Take(bytes.Length - message.FieldFCS.Length).ToArray();
			return Message.ComputeFCS(body).SequenceEqual(message.FieldFCS);
		}

		FrameDefinition _FindDefinition(out bool incomplete)
		{
			incomplete = false;
			foreach (var definition in m_definitions)
			{
				if (definition.FT != m_buffer[0])
				{
					continue;
				}
				if (m_buffer.Count < 1 + definition.FC.Length)
				{
					incomplete = true;
					continue;
				}
				if (m_buffer.Skip(1).Take(definition.FC.Length).SequenceEqual(definition.FC))
				{
					return definition;
				}
			}
			return null;
		}

		static byte[] _ParseHex(string text)
		{
			var bytes = new byte[text.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = byte.Parse(text.Substring(2 * i, 2), NumberStyles.HexNumber);
			}
			return bytes;
		}

		static int _ParseSize(XElement element, string name, string unit)
		{
			var value = (string)element.Attribute(name);
			return value == null ? 0 : int.Parse(value.Substring(0, value.Length - unit.Length));
		}
	}
}
