using System;
using System.Collections.Generic;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Base of every frame message. The checksum (FCS) is a CRC-16 (polynomial 0x1021, start value
	/// 0xFFFF) over FT, FC, PD and INFO, written high byte first.
	/// </summary>
	public class Message : IMessage
	{
		public const int k_fcsSize = 2;

		byte[] m_fieldINFO;

		public Message()
		{
		}

		public byte FieldFT { get; set; }
		public byte[] FieldFC { get; set; }
		public byte[] FieldPD { get; set; }
		public byte[] FieldFCS { get; set; }
		public OnValidate Validate { get; set; }

		public virtual byte[] FieldINFO
		{
			set
			{
				m_fieldINFO = value;
			}
			get
			{
				return m_fieldINFO;
			}
		}

		/// <summary>
		/// Computes the checksum of the current fields and stores it in FieldFCS.
		/// </summary>
		public void CalculateFCS()
		{
			FieldFCS = ComputeFCS(_GetBody());
		}

		/// <summary>
		/// FT, FC, PD, INFO and FCS; a message whose FCS was never calculated gets it computed here.
		/// </summary>
		public byte[] ToByteArray()
		{
			var body = _GetBody();
			var frame = new List<byte>(body);
			frame.AddRange(FieldFCS ?? ComputeFCS(body));
			return frame.ToArray();
		}

		public virtual IMessage Clone()
		{
			var message = new Message();
			message.FieldFT = FieldFT;
			message.FieldFC = _Copy(FieldFC);
			message.FieldPD = _Copy(FieldPD);
			message.FieldINFO = _Copy(FieldINFO);
			message.FieldFCS = _Copy(FieldFCS);
			return message;
		}

		public static byte[] ComputeFCS(byte[] data)
		{
			ushort crc = 0xFFFF;
			foreach (var b in data)
			{
				crc ^= (ushort)(b << 8);
				for (int i = 0; i < 8; i++)
				{
					crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
				}
			}
			return new byte[k_fcsSize] { (byte)(crc >> 8), (byte)crc };
		}

		byte[] _GetBody()
		{
			var body = new List<byte>();
			body.Add(FieldFT);
			body.AddRange(FieldFC ?? new byte[0]);
			body.AddRange(FieldPD ?? new byte[0]);
			body.AddRange(FieldINFO ?? new byte[0]);
			return body.ToArray();
		}

		static byte[] _Copy(byte[] array)
		{
			return array == null ? null : (byte[])array.Clone();
		}
	}
}
