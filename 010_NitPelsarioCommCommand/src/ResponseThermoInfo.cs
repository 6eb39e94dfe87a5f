using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Reply frame; the PD bytes are taken as the comments label them.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("04143906-1D28-4c95-B08D-D7DDFAB8DF67")]
	public class ResponseThermoInfo : ThermoInfo
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ResponseThermoInfo()
			: base()
		{
			FieldFT = 0x7F;
			FieldFC = new byte[] { 0xF0, 0x03 };
			// PD[0] is 5, so UpdateFieldINFO still builds the six-byte set layout because FT is
			// not 0x7E.
			FieldPD = new byte[] 
			{
				5, //LEN
				0, //PID high
				6  //PID Low
			};
		}

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="id_zone">id zone</param>
		/// <param name="probe_address">probe address</param>
		/// <param name="control_unit_address">control unit address</param>
		/// <param name="device_type">device type</param>
		/// <param name="text">text</param>
		public ResponseThermoInfo(byte id_zone, byte probe_address, byte control_unit_address, DeviceTypeEnum device_type, ushort text)
		{
			FieldFT = 0x7F;
			FieldFC = new byte[] { 0xF0, 0x03 };
			FieldPD = new byte[] 
			{
				5, //LEN
				0, //PID high
				6  //PID Low
			};
			// Init comes after FT, FC and PD, because it depends on them.
			Init(id_zone, probe_address, control_unit_address, device_type, text);
		}

		private ResponseThermoInfo(ThermoInfo ti)
			: base(ti)
		{
		}
	
		#endregion	

		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// Rebuilt from the fields, so the clone does not share arrays with this message.
			return new ResponseThermoInfo(Id_zone, Probe_address, Control_Unit_address, DeviceType, Text);
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "ResponseThermoInfo";
		}
		#endregion
	}
}
