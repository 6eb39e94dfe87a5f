/*
 * Holds a thermo zone description: zone id, probe and control unit addresses, a device type byte
 * and a 16-bit Text value, kept both as public fields and inside FieldINFO. Init and InitAsk push
 * the fields into INFO through UpdateFieldINFO, which calls CalculateFCS afterwards. When FieldFT
 * is 0x7E, INFO is the zone id alone, or null if PD[0] is 0; any other FT gives the six-byte
 * layout. Assigning FieldINFO decodes the same layout back into the fields, so FT and PD must be
 * set before Init or InitAsk.
 */
using System;
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary> 
	/// Class defining a ThermoInfo Frame Message
	/// </summary>
	[Guid("AD2464EB-CDF4-415d-A84F-034F49698513")]
	public class ThermoInfo : Message
	{
		#region Single fields of a Frame Message

		/// <summary>
		/// Id Zone
		/// </summary>
		[DispId(40)] public byte Id_zone;

		/// <summary>
		/// Probe Address paramater
		/// </summary>
		[DispId(41)] public byte Probe_address;

		/// <summary>
		/// Control Unit Address
		/// </summary>
		[DispId(42)] public byte Control_Unit_address;

		/// <summary>
		/// Device type
		/// </summary>
		[DispId(43)] public DeviceTypeEnum DeviceType;
		
		/// <summary>
		/// Text
		/// </summary>
		[DispId(44)] public ushort Text;

		#endregion

		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ThermoInfo()
		{}
		
		/// <summary>
		/// The FieldINFO assignment goes through the override, so all five fields are decoded from
		/// ti's INFO rather than copied from ti's fields.
		/// </summary>
		protected ThermoInfo(ThermoInfo ti)
		{
			FieldFT = ti.FieldFT;
			FieldFC = ti.FieldFC;
			FieldPD = ti.FieldPD;
			FieldINFO = ti.FieldINFO;
			FieldFCS = ti.FieldFCS;
		}
		#endregion

		#region Initialization of the class

		/// <summary>
		/// Initialize ThermoInfo
		/// </summary>
		/// <param name="id_zone">id zone</param>
		/// <param name="probe_address">probe address</param>
		/// <param name="control_unit_address">control unit address</param>
		/// <param name="device_type">device type</param>
		/// <param name="text">text</param>
		[DispId(50)]
		public void Init(byte id_zone, byte probe_address, byte control_unit_address, DeviceTypeEnum device_type, ushort text)
		{
			Id_zone = id_zone;
			Probe_address = probe_address;
			Control_Unit_address = control_unit_address;
			DeviceType = device_type;
			Text = text;

			UpdateFieldINFO();
		}

		/// <summary>
		/// Initialize Ask ThermoInfo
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

				if ((value != null) && (value.Length >= 1))
				{
					Id_zone = value[0];

					// A one-byte request INFO sets only Id_zone. The other four fields need all
					// six bytes and otherwise keep their earlier values.
					if (value.Length >= 6)
					{
						Probe_address = value[1];
						Control_Unit_address = value[2];
						// The byte is cast without a range check, so a value outside the enum's
						// defined members is kept as an undefined DeviceTypeEnum value.
						DeviceType = (DeviceTypeEnum)value[3];
						// Byte 4 is the high byte of Text. On a little-endian host, INFO {3, 1, 2,
						// 0, 0x00, 0x0A} gives Id_zone 3, Probe_address 1, Control_Unit_address 2,
						// DeviceType 0 and Text 10.
						byte[] tmp = new byte[2];
						tmp[1] = value[4];
						tmp[0] = value[5];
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
			return new ThermoInfo(this);
		}
		
		[DispId(54)]
		override public string ToString()
		{
			return "ThermoInfo";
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
				// PD[0] is widened to a ushort, so this tests PD[0] >= 1. FieldPD must be non-null
				// and non-empty. In the command frames PD[0] is 5, but FT 0x7D skips this branch.
				byte[] ask = new byte[2];
				ask[0] = FieldPD[0];
				ask[1] = 0;
				if (BitConverter.ToUInt16(ask, 0) >= 1)
				{
					base.FieldINFO = new byte[1] { Id_zone };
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
				base.FieldINFO = new byte[6];
				base.FieldINFO[0] = Id_zone;
				base.FieldINFO[1] = Probe_address;
				base.FieldINFO[2] = Control_Unit_address;
				base.FieldINFO[3] = (byte)DeviceType;
				// Text is written high byte first, the order the setter expects.
				base.FieldINFO[4] = (byte)(Text >> 8);
				base.FieldINFO[5] = (byte)Text;
			}
			
			// Called after either branch, so it sees the INFO just written.
			CalculateFCS();
		}
		#endregion
	}
}
