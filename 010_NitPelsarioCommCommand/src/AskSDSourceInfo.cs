/*
 * Sets up the SDSourceInfo request with FieldFT 0x7E, FieldFC F0 02 and PD {1}.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining an AskSDSourceInfo Frame message
	/// </summary>
	[Guid("79E4E20C-1938-403c-9EB5-2C2812C0EDEA")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class AskSDSourceInfo : SDSourceInfo
	{
		#region Constructor of the class
		
		/// <summary>
		/// Class Constructor
		/// </summary>
		public AskSDSourceInfo()
			: base()
		{
			FieldFT = 0x7E;
			FieldFC = new byte[] { 0xF0, 0x02 };
			FieldPD = new byte[1] { 1 };

			// Runs after FT and PD are set, because UpdateFieldINFO reads both. FT 0x7E with PD[0]
			// = 1 makes INFO the single Id_source byte, which is 0 on a new object.
			InitAsk();
		}

		#endregion


		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// Returns a newly constructed request; nothing from this instance is copied.
			return new AskSDSourceInfo();
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "AskSDSourceInfo";
		}
		#endregion
	}
}
