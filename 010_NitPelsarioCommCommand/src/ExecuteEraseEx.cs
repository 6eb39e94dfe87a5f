using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Erases the memory area named by the single INFO byte.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("855B3C7C-2829-4E98-967B-CD7E5F4A34AD")]
	public class ExecuteEraseEx : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteEraseEx()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x8B };
			FieldPD = new byte[1] { 0x01 };
			// One INFO byte, written by the caller before the FCS is calculated.
			FieldINFO = new byte[1];
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ExecuteEraseEx";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			ExecuteEraseEx message = new ExecuteEraseEx();
			message.FieldINFO = (byte[])FieldINFO.Clone();
			message.CalculateFCS();
			return message;
		}

		#endregion
	}
}
