using System;
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Reply to AskObjectModel: type 0x7F, function code 0x5A, PD 3; INFO holds the object model in
	/// the machine's byte order followed by the serial byte (brand code in the high nibble, line
	/// code in the low nibble).
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("F98D6DA9-CDBB-4554-A4DA-BA88887519E3")]
	public class ResponseObjectModel : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="objModel">object model</param>
		/// <param name="objModelSN">brand and line codes of the object</param>
		public ResponseObjectModel(ushort objModel, byte objModelSN)
			: base()
		{
			var model = BitConverter.GetBytes(objModel);

			FieldFT = 0x7F;
			FieldFC = new byte[1] { 0x5A };
			FieldPD = new byte[1] { 0x03 };
			FieldINFO = new byte[3] { model[0], model[1], objModelSN };
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ResponseObjectModel";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			var message = new ResponseObjectModel(0, 0);
			message.FieldINFO = (byte[])FieldINFO.Clone();
			message.CalculateFCS();
			return message;
		}

		#endregion
	}
}
