using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Query of the device identity (object model, brand and line).
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("324B53E5-2538-46CF-937C-A6E52D8F31ED")]
	public class AskObjectModel : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public AskObjectModel()
			: base()
		{
			FieldFT = 0x7E;
			FieldFC = new byte[1] { 0x5A };
			FieldPD = new byte[1] { 0x00 };
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "AskObjectModel";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			AskObjectModel message = new AskObjectModel();
			return message;
		}

		#endregion
	}
}
