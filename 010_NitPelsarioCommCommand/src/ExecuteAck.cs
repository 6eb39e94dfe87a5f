using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Acknowledge frame, sent by either end of the link for a frame accepted.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("5B74C9C9-F10D-4985-B980-5CCC78A1425E")]
	public class ExecuteAck : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteAck()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x06 };
			FieldPD = new byte[1] { 0x00 };
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ExecuteAck";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			ExecuteAck message = new ExecuteAck();
			return message;
		}

		#endregion
	}
}
