/*
 * Builds a fixed frame with no payload; its checksum, over FT, FC and PD only, is computed once in
 * the constructor.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Puts the device in firmware-update (bootloader) mode.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("5D73C0C5-CDE1-4E32-BC9F-A8F26EC27CC6")]
	public class ExecuteGo2FwUpdate : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteGo2FwUpdate()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x87 };
			FieldPD = new byte[1] { 0x00 };
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ExecuteGo2FwUpdate";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			// Rebuilding gives an identical frame; a Validate delegate set on the original is not
			// copied.
			ExecuteGo2FwUpdate message = new ExecuteGo2FwUpdate();
			return message;
		}

		#endregion
	}
}
