/*
 * Sets up the extended firmware response, which puts a device byte first: FieldFT 0x7F, FieldFC
 * 0x81, PD {4}, and INFO ordered device, version, release, build. Its own FieldINFO hides
 * FwVersion's and decodes all four bytes.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("E146C08D-F297-49f0-9C1D-733160268A4A")]
	public class ResponseFwVersionEx : FwVersion
	{
		[DispId(50)] public byte Device { get; set; }

		public ResponseFwVersionEx()
			: base()
		{
			FieldFT = 0x7F;
			FieldFC = new byte[1] { 0x81 };
			FieldPD = new byte[1] { 0x04 };
			// base.FieldINFO calls the FwVersion setter. With four zero bytes, it leaves Version,
			// Release and Build at 0.
			base.FieldINFO = new byte[4];
		}

		public ResponseFwVersionEx(byte device, byte version, byte release, byte build)
			: this()
		{
			Init(device, version, release, build);
		}

		[DispId(52)]
		public void Init(byte device, byte version, byte release, byte build)
		{
			FieldFT = 0x7F;
			FieldFC = new byte[1] { 0x81 };
			FieldPD = new byte[1] { 0x04 };
			// The FwVersion setter reads the three-byte layout, so at first Version takes the
			// device byte. The assignments below correct all four properties. For example, Init(1,
			// 2, 5, 11) ends with Device 1, Version 2, Release 5, Build 11.
			base.FieldINFO = new byte[4] { device, version, release, build };

			Device = device;
			Version = version;
			Release = release;
			Build = build;
		}

		/// <summary>
		/// Declared with new, so the four-byte decoding applies only through ResponseFwVersionEx
		/// references; through FwVersion or Message, only the three-byte decoding runs.
		/// </summary>
		[DispId(51)]
		public new byte[] FieldINFO
		{
			set
			{
				base.FieldINFO = value;

				// A three-byte value skips this block, and the base reading stays: Version from
				// byte 0, Release from 1, Build from 2.
				if ((value != null) && (value.Length >= 4))
				{
					Device = FieldINFO[0];
					Version = FieldINFO[1];
					Release = FieldINFO[2];
					Build = FieldINFO[3];
				}
			}
			get
			{
				return base.FieldINFO;
			}
		}

		# region IMessage Members

		[DispId(53)]
		override public string ToString()
		{
			return "ResponseFwVersionEx";
		}

		[DispId(54)]
		override public IMessage Clone()
		{
			ResponseFwVersionEx Fw_Version = new ResponseFwVersionEx();
			#region Cloning Pd content
			byte[] ArrayPd = null;
			
			if (FieldPD != null)
			{
				ArrayPd = new byte[FieldPD.Length];
				for (int i = 0; i < FieldPD.Length; i++)
				{
					ArrayPd[i] = FieldPD[i];
				}
			}
			
			Fw_Version.FieldPD = ArrayPd;
			
			#endregion
			
			#region Cloning Value Content
			byte[] ArrayVal = null;
			
			if (FieldINFO != null)
			{
				ArrayVal = new byte[FieldINFO.Length];
				for (int i = 0; i < FieldINFO.Length; i++)
				{
					ArrayVal[i] = FieldINFO[i];
				}
			}
			
			Fw_Version.FieldINFO = ArrayVal;
			
			#endregion

			return Fw_Version;
		}

		#endregion
	}
}
