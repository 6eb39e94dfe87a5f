using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining an ExecuteSDSourceInfo Frame message
	/// </summary>
	[Guid("44CCD805-B1DC-4de4-BFDE-E1F6A37134E6")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class ExecuteSDSourceInfo : SDSourceInfo
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteSDSourceInfo()
			: base()
		{
			// Type 0x7D uses the same four-byte set layout as the reply.
			FieldFT = 0x7D;
			FieldFC = new byte[] { 0xF0, 0x02 };
			FieldPD = new byte[1] { 4 };
		}

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="id_source">id source</param>
		/// <param name="source_address">source address</param>
		/// <param name="text">text</param>
		public ExecuteSDSourceInfo(byte id_source, byte source_address, ushort text)
		{
			// FT must be set first, because Init chooses the INFO layout by frame type.
			FieldFT = 0x7D;
			FieldFC = new byte[] { 0xF0, 0x02 };
			FieldPD = new byte[1] { 4 };
			Init(id_source, source_address, text);
		}

		private ExecuteSDSourceInfo(SDSourceInfo si)
			: base(si)
		{
		}
	
		#endregion	

		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// Rebuilding from the fields gives the clone its own arrays.
			return new ExecuteSDSourceInfo(Id_source, Source_address, Text);
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "ExecuteSDSourceInfo";
		}
		#endregion
	}
}
