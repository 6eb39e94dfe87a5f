/*
 * Builds a fixed command frame with no INFO bytes, so its checksum covers only FT, FC and PD and
 * is the same for every instance.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Closes the configuration (database download) session.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("1BDD3320-C048-41EB-8B2C-71B9902A6335")]
	public class ExecuteEndOfCfg : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteEndOfCfg()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x86 };
			FieldPD = new byte[1] { 0x00 };
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ExecuteEndOfCfg";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			ExecuteEndOfCfg message = new ExecuteEndOfCfg();
			// A fresh instance is an equal copy; a Validate delegate set on the original is not
			// carried over.
			return message;
		}

		#endregion
	}
}
