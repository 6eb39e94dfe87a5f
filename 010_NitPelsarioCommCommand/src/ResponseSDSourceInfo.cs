using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining a ResponseSDSourceInfo Frame message
	/// </summary>
	[Guid("C8C8545D-DEC8-4f19-8812-5DD6699285E5")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class ResponseSDSourceInfo : SDSourceInfo
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ResponseSDSourceInfo()
			: base()
		{
			FieldFT = 0x7F;
			FieldFC = new byte[] { 0xF0, 0x02 };
			// PD 4 matches the four-byte set payload.
			FieldPD = new byte[1] { 4 };
		}

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="id_source">id source</param>
		/// <param name="source_address">source address</param>
		/// <param name="text">text</param>
		public ResponseSDSourceInfo(byte id_source, byte source_address, ushort text)
		{
			// Calls no base constructor explicitly, so the frame fields are set here before Init
			// builds INFO.
			FieldFT = 0x7F;
			FieldFC = new byte[] { 0xF0, 0x02 };
			FieldPD = new byte[1] { 4 };
			Init(id_source, source_address, text);
		}

		private ResponseSDSourceInfo(SDSourceInfo si)
			: base(si)
		{
		}
	
		#endregion	

		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// Rebuilt from the parsed fields, so the clone gets fresh arrays and a freshly
			// computed checksum.
			return new ResponseSDSourceInfo(Id_source, Source_address, Text);
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "ResponseSDSourceInfo";
		}
		#endregion
	}
}
