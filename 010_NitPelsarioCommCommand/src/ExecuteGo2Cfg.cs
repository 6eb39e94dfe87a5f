/*
 * Builds a fixed command frame without INFO bytes, so every instance has the same fields and the
 * same checksum.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Opens the configuration (database download) session.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("3FC41293-DF44-4DE8-AA8F-983061ED1B66")]
	public class ExecuteGo2Cfg : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteGo2Cfg()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x85 };
			FieldPD = new byte[1] { 0x00 };
			// Runs after the fields are set, since the checksum is computed over their current
			// values.
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ExecuteGo2Cfg";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			ExecuteGo2Cfg message = new ExecuteGo2Cfg();
			return message;
		}

		#endregion
	}
}
