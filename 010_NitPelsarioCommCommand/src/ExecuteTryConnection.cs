/*
 * Builds a fixed frame with no INFO bytes, so its checksum is computed over FT, FC and PD alone
 * and never changes.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Connection probe: the device answers with an acknowledge.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("A4CB2C2A-507C-45FA-AC92-EB7C0BC1FD3E")]
	public class ExecuteTryConnection : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteTryConnection()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x01 };
			FieldPD = new byte[1] { 0x00 };
			// Kept last, because setting a field after it would leave FieldFCS stale, and
			// ToByteArray sends the stored value.
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ExecuteTryConnection";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			ExecuteTryConnection message = new ExecuteTryConnection();
			return message;
		}

		#endregion
	}
}
