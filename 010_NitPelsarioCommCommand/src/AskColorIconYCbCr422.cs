/*
 * Sets up the ColorIconYCbCr422 request: FieldFT 0x7E, function code 0x6D and a single zero PD
 * byte, while INFO decoding comes from the base class. Clone builds a fresh instance, whose
 * constructor writes FT, FC and PD again. It then replaces PD and INFO with element-wise copies,
 * so the two objects hold separate arrays.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	[Guid("951212A5-564D-446d-B04F-748D1D50F4C1")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class AskColorIconYCbCr422 : ColorIconYCbCr422
	{
		#region Message Constructors

		public AskColorIconYCbCr422()
			:
			base()
		{
			FieldFT = 0x7E;		// Frame Type : 0x7E
			FieldFC = new byte[1] { 0x6D };	// Function Code : 0x6D
			FieldPD = new byte[1] { 0x00 };			// Protocol Data
		}

		#endregion

		[DispId(50)]
		public override string ToString()
		{
			return "AskColorIconYCbCr422";
		}

		#region IMessage Members
		[DispId(51)]
		public override IMessage Clone()
		{
			AskColorIconYCbCr422 FctRC = new AskColorIconYCbCr422();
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
			
			FctRC.FieldPD = ArrayPd;
			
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
			
			// The clone is typed AskColorIconYCbCr422, so this assignment goes through the hiding
			// ColorIconYCbCr422 property and re-decodes index, width and height when at least four
			// bytes are present.
			FctRC.FieldINFO = ArrayVal;
			
			#endregion

			return FctRC;
		}
		#endregion
	}
}
