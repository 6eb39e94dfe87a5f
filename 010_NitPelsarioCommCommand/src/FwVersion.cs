/*
 * Base message for firmware version frames. Setting FieldINFO stores the bytes and, when there are
 * at least three, decodes Version, Release and Build from bytes 0, 1 and 2. Clone builds a new
 * FwVersion and assigns element-wise copies of PD and INFO, so the copy decodes its properties
 * again.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	[Guid("60E82A70-7EC5-4cec-A333-C846066A3D68")]
	public class FwVersion : Message
	{
		[DispId(40)] public byte Version { get; internal set; }
		[DispId(41)] public byte Release { get; internal set; }
		[DispId(42)] public byte Build		{ get; internal set; }

		public FwVersion()
		{
		}

		[DispId(43)]
		public override byte[] FieldINFO
		{
			set
			{
				base.FieldINFO = value;

				// A null value or one under three bytes is stored, but the three properties keep
				// their earlier values; bytes after the third are ignored.
				if ((value != null) && (value.Length >= 3))
				{
					Version = FieldINFO[0];
					Release = FieldINFO[1];
					Build = FieldINFO[2];
				}
				
			}
			get
			{
				return base.FieldINFO;
			}
		}
		
		[DispId(44)]
		override public string ToString()
		{
			return "FwVersion";
		}

		#region IMessage Members

		[DispId(45)]
		override public IMessage Clone()
		{
			FwVersion Fw_Version = new FwVersion();
			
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
			
			// Going through the override means the clone's Version, Release and Build are restored
			// from the copied bytes.
			Fw_Version.FieldINFO = ArrayVal;
			
			#endregion

			return Fw_Version;
		}

		#endregion
	}
}
