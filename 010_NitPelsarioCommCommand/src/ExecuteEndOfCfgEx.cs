using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Closes the configuration of the memory area named by the single INFO byte.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("B125BC87-6006-453C-9A06-A3750027D6CC")]
	public class ExecuteEndOfCfgEx : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteEndOfCfgEx()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x8C };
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
			return "ExecuteEndOfCfgEx";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			ExecuteEndOfCfgEx message = new ExecuteEndOfCfgEx();
			message.FieldINFO = (byte[])FieldINFO.Clone();
			message.CalculateFCS();
			return message;
		}

		#endregion
	}
}
