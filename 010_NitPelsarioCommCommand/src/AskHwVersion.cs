using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Query of the hardware version; the reply is a ResponseHwVersion.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("23352FEC-F744-4F01-9E19-8259322B64EA")]
	public class AskHwVersion : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public AskHwVersion()
			: base()
		{
			FieldFT = 0x7E;
			FieldFC = new byte[1] { 0x82 };
			FieldPD = new byte[1] { 0x00 };
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "AskHwVersion";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			AskHwVersion message = new AskHwVersion();
			return message;
		}

		#endregion
	}
}
