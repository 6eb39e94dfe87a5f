using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Reply to AskHwVersion: type 0x7F, function code 0x82, PD 3 and the version, release and
	/// build bytes as INFO.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("E9228707-A0B6-4BF4-975F-1E0BC7491B11")]
	public class ResponseHwVersion : Message
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="version">hw version</param>
		/// <param name="release">hw release</param>
		/// <param name="build">hw build</param>
		public ResponseHwVersion(byte version, byte release, byte build)
			: base()
		{
			FieldFT = 0x7F;
			FieldFC = new byte[1] { 0x82 };
			FieldPD = new byte[1] { 0x03 };
			FieldINFO = new byte[3] { version, release, build };
			CalculateFCS();
		}

		#endregion

		#region IMessage Members

		[DispId(50)]
		override public string ToString()
		{
			return "ResponseHwVersion";
		}

		[DispId(51)]
		override public IMessage Clone()
		{
			return new ResponseHwVersion(FieldINFO[0], FieldINFO[1], FieldINFO[2]);
		}

		#endregion
	}
}
