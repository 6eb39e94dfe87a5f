using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Opens the configuration of the memory area named by the single INFO byte.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("30D5B849-5A0A-4B40-876E-0E2813A9FC15")]
	public class ExecuteGo2CfgEx : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteGo2CfgEx()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[1] { 0x8A };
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
			return "ExecuteGo2CfgEx";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			ExecuteGo2CfgEx message = new ExecuteGo2CfgEx();
			message.FieldINFO = (byte[])FieldINFO.Clone();
			message.CalculateFCS();
			return message;
		}

		#endregion
	}
}
