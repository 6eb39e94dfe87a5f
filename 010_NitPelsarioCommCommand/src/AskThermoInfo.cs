/*
 * Sets up the ThermoInfo request with FieldFT 0x7E, FieldFC F0 03 and PD {1}.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining an AskThermoInfo Frame message
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("6DD67FAB-D479-4d5d-AAEE-76F717077F16")]
	public class AskThermoInfo : ThermoInfo
	{
		#region Constructor of the class
		
		/// <summary>
		/// Class Constructor
		/// </summary>
		public AskThermoInfo()
			: base()
		{
			FieldFT = 0x7E;
			FieldFC = new byte[] { 0xF0, 0x03 };
			FieldPD = new byte[1] { 1 };

			// Runs after FT and PD are set, because UpdateFieldINFO reads both. FT 0x7E with PD[0]
			// = 1 makes INFO the single Id_zone byte, which is 0 on a new object.
			InitAsk();
		}

		#endregion


		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// Returns a newly constructed request; nothing from this instance is copied.
			return new AskThermoInfo();
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "AskThermoInfo";
		}
		#endregion
	}
}
