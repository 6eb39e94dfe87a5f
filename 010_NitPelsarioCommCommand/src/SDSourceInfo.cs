/*
 * Holds a source id, a source address and a 16-bit Text value, kept both as public fields and
 * inside FieldINFO. Init and InitAsk push the fields into INFO through UpdateFieldINFO. When
 * FieldFT is 0x7E, that method writes one byte (or null if PD[0] is 0); otherwise it writes four
 * bytes. It then calls CalculateFCS. Assigning FieldINFO decodes in the other direction, so FT and
 * PD must be set before Init or InitAsk.
 */
using System;
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining a SDSourceInfo Frame Message
	/// </summary>
	[Guid("12CAEFD0-EA62-41cb-9104-268A739207C2")]
	public class SDSourceInfo : Message
	{
		#region Single fields of a Frame Message

		/// <summary>
		/// Source Device paramater
		/// </summary>
		[DispId(40)] public byte Id_source;

		/// <summary>
		/// Source Address
		/// </summary>
		[DispId(41)] public byte Source_address;

		/// <summary>
		/// Text
		/// </summary>
		[DispId(42)] public ushort Text;

		#endregion

		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public SDSourceInfo()
		{}
		
		/// <summary>
		/// The FieldINFO assignment goes through the override, so Id_source, Source_address and
		/// Text are decoded from si's INFO rather than copied from si's fields.
		/// </summary>
		protected SDSourceInfo(SDSourceInfo si)
		{
			FieldFT = si.FieldFT;
			FieldFC = si.FieldFC;
			FieldPD = si.FieldPD;
			FieldINFO = si.FieldINFO;
			FieldFCS = si.FieldFCS;
		}
		#endregion

		#region Initialization of the class

		/// <summary>
		/// Initialize SDSourceInfo
		/// </summary>
		/// <param name="id_source">Source Device Id</param>
		/// <param name="source_address">source address</param>  
		/// <param name="text">text</param>
		[DispId(50)]
		public void Init(byte id_source, byte source_address, ushort text)
		{
			Id_source = id_source;
			Source_address = source_address;
			Text = text;

			UpdateFieldINFO();
		}

		/// <summary>
		/// Initialize Ask SDSourceInfo
		/// </summary>
		[DispId(51)]
		public void InitAsk()
		{
			UpdateFieldINFO();
		}

		#endregion
		
		#region Fields Info:
		[DispId(49)]
		public override byte[] FieldINFO
		{
			set
			{
				base.FieldINFO = value;

				// A shorter INFO, such as the one-byte request layout, sets only Id_source.
				// Source_address and Text need all four bytes and otherwise keep their old values.
				if ((value != null) && (value.Length >= 1))
				{
					Id_source = value[0];

					if (value.Length >= 4)
					{
						Source_address = value[1];
						// Byte 2 is the high byte of Text. On a little-endian host, INFO {2, 0x10,
						// 0x00, 0x07} gives Id_source 2, Source_address 16 and Text 7.
						byte[] tmp = new byte[2];
						tmp[1] = value[2];
						tmp[0] = value[3];
						Text = BitConverter.ToUInt16(tmp, 0);
					}
				}
			}
			get
			{
				return base.FieldINFO;
			}
		}
		#endregion
		
		#region IMessage members
		
		[DispId(53)]
		virtual public IMessage Clone()
		{
			return new SDSourceInfo(this);
		}
		
		[DispId(54)]
		override public string ToString()
		{
			return "SDSourceInfo";
		}
		
		#endregion
		
		#region Private Implementation of the methods
		protected void UpdateFieldINFO()
		{
			//
			// Get Frame
			//
			if (FieldFT == 0x7E)
			{
				// PD[0] is widened to a ushort, so this tests PD[0] >= 1. PD {0} gives a null
				// INFO, while PD {1} sends only Id_source. FieldPD must be non-null and non-empty.
				byte[] ask = new byte[2];
				ask[0] = FieldPD[0];
				ask[1] = 0;
				if (BitConverter.ToUInt16(ask, 0) >= 1)
				{
					base.FieldINFO = new byte[1] { Id_source };
				}
				else
				{
					base.FieldINFO = null;
				}
			}
			else
			{
				//
				// Set Frame
				//
				base.FieldINFO = new byte[4];
				base.FieldINFO[0] = Id_source;
				base.FieldINFO[1] = Source_address;
				// Text is written high byte first, matching the setter. For example, 0x0107 is
				// written as 0x01, 0x07.
				base.FieldINFO[2] = (byte)(Text >> 8);
				base.FieldINFO[3] = (byte)Text;
			}
			
			// Called after either branch, so it sees the INFO just written, including a null one.
			CalculateFCS();
		}
		#endregion
	}
}
