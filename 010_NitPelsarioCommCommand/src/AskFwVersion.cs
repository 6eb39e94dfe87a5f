/*
 * Sets up the firmware version request with FieldFT 0x7E, FieldFC 0x81 and one zero PD byte;
 * Version, Release and Build come from the FwVersion INFO setter.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("9AE1483A-C183-48c5-99B8-80F55701C711")]
	public class AskFwVersion : FwVersion
	{
		public AskFwVersion()
			:
			base()
		{
			
			FieldFT = 0x7E;
			FieldFC = new byte[1] { 0x81 };
			FieldPD = new byte[1] { (byte)0x00 };
		}
		
		[DispId(50)]
		override public string ToString()
		{
			return "AskFwVersion";
		}
		
		#region IMessage Members
		[DispId(51)]
		override public IMessage Clone()
		{
			AskFwVersion Fw_Version = new AskFwVersion();
			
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
			
			// This assignment runs the FwVersion override, so the clone's Version, Release and
			// Build are decoded again from the copy when it has three or more bytes.
			Fw_Version.FieldINFO = ArrayVal;
			
			#endregion

			return Fw_Version;
		}
		
		#endregion
	}
}
