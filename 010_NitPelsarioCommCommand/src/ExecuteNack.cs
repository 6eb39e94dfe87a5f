using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Negative acknowledge frame, sent by either end of the link for a frame refused.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("A4F3849E-4ABD-47FD-9E1F-9D2F54A87C2F")]
	public class ExecuteNack : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteNack()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x15 };
			FieldPD = new byte[1] { 0x00 };
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ExecuteNack";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			ExecuteNack message = new ExecuteNack();
			return message;
		}

		#endregion
	}
}
