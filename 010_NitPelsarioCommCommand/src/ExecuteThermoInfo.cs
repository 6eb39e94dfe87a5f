using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("60BB6CA1-CCD7-47b4-B87D-9350B44A95C8")]
	public class ExecuteThermoInfo : ThermoInfo
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteThermoInfo()
			: base()
		{
			// Execute frame (0x7D) with the same PD and payload layout as the reply.
			FieldFT = 0x7D;
			FieldFC = new byte[] { 0xF0, 0x03 };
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
		public ExecuteThermoInfo(byte id_zone, byte probe_address, byte control_unit_address, DeviceTypeEnum device_type, ushort text)
		{
			FieldFT = 0x7D;
			FieldFC = new byte[] { 0xF0, 0x03 };
			FieldPD = new byte[] 
			{
				5, //LEN
				0, //PID high
				6  //PID Low
			};
			// FT has to be 0x7D before Init, otherwise the one-byte query layout could be chosen.
			Init(id_zone, probe_address, control_unit_address, device_type, text);
		}

		private ExecuteThermoInfo(ThermoInfo ti)
			: base(ti)
		{
		}
	
		#endregion	

		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// The copy built from the fields is independent of this message's arrays.
			return new ExecuteThermoInfo(Id_zone, Probe_address, Control_Unit_address, DeviceType, Text);
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "ExecuteThermoInfo";
		}
		#endregion
	}
}
