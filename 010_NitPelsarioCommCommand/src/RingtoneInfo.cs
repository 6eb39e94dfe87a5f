/*
 * Holds a ringtone event byte and a 16-bit ringtone index, kept both as public fields and inside
 * FieldINFO. Init and InitAsk push the fields into INFO through UpdateFieldINFO, which picks a
 * layout from FieldFT and then calls CalculateFCS. Assigning FieldINFO works the other way and
 * decodes the fields. Subclasses set FT and PD before Init or InitAsk, because the layout choice
 * reads them.
 */
using System;
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining a RingtoneInfo Frame Message
	/// </summary>
	[Guid("91ACFD6D-D125-4435-AFF0-4BE7E7743EBE")]
	public class RingtoneInfo : Message
	{
		#region Single fields of a Frame Message

		/// <summary>
		/// Ringtone event
		/// </summary>
		[DispId(40)] public byte RingtoneEvent;

		/// <summary>
		/// Ringtone index
		/// </summary>
		[DispId(41)] public ushort RingtoneIndex;

		#endregion

		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public RingtoneInfo()
		{}
		
		/// <summary>
		/// Copies the frame fields from si. The FieldINFO assignment goes through the override, so
		/// the event and index are decoded from si's INFO rather than copied from si's fields.
		/// </summary>
		protected RingtoneInfo(RingtoneInfo si)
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
		/// Initialize RingtoneInfo
		/// </summary>
		/// <param name="ringtone_event">ringtone event</param>
		/// <param name="ringtone_index">ringtone index</param>
		[DispId(50)]
		public void Init(byte ringtone_event, ushort ringtone_index)
		{
			RingtoneEvent = ringtone_event;
			RingtoneIndex = ringtone_index;

			UpdateFieldINFO();
		}

		/// <summary>
		/// Initialize Ask RingtoneInfo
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

				// A one- or two-byte INFO, as in the request layout, sets only the event; the
				// index keeps its previous value.
				if ((value != null) && (value.Length >= 1))
				{
					RingtoneEvent = value[0];

					if (value.Length >= 3)
					{
						// Byte 1 is the high byte. On a little-endian host, INFO {4, 0x01, 0x2C}
						// gives event 4 and index 300.
						byte[] tmp = new byte[2];
						tmp[1] = value[1];
						tmp[0] = value[2];
						RingtoneIndex = BitConverter.ToUInt16(tmp, 0);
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
			return new RingtoneInfo(this);
		}
		
		[DispId(54)]
		override public string ToString()
		{
			return "RingtoneInfo";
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
				// PD[0] is widened to a ushort with a zero high byte, so the test amounts to PD[0]
				// >= 1. FieldPD must be non-null and non-empty at this point.
				byte[] ask = new byte[2];
				ask[0] = FieldPD[0];
				ask[1] = 0;
				if (BitConverter.ToUInt16(ask, 0) >= 1)
				{
					base.FieldINFO = new byte[1] { RingtoneEvent };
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
				base.FieldINFO = new byte[3];
				base.FieldINFO[0] = RingtoneEvent;
				// The index is written high byte first, matching the decoding in the FieldINFO
				// setter. For example, 300 is written as 0x01, 0x2C.
				base.FieldINFO[1] = (byte)(RingtoneIndex >> 8);
				base.FieldINFO[2] = (byte)RingtoneIndex;
			}
			
			CalculateFCS();
		}
		#endregion
	}
}
