/*
 * Sets up the RingtoneInfo request with FieldFT 0x7E, FieldFC F0 09 and PD {1}.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining an AskRingtoneInfo Frame message
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("A9DB82C0-1D95-43bb-B876-9F74FD6684BA")]
	public class AskRingtoneInfo : RingtoneInfo
	{
		#region Constructor of the class
		
		/// <summary>
		/// Class Constructor
		/// </summary>
		public AskRingtoneInfo()
			: base()
		{
			FieldFT = 0x7E;
			FieldFC = new byte[]{0xF0, 0x09};
			FieldPD = new byte[1] { 1 };

			// InitAsk must come after FT and PD are set, because UpdateFieldINFO branches on FT
			// and reads PD[0]. With PD[0] = 1, INFO becomes the single RingtoneEvent byte, which
			// is 0 on a new object.
			InitAsk();
		}

		#endregion


		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// Returns a newly constructed request; nothing from this instance is copied.
			return new AskRingtoneInfo();
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "AskRingtoneInfo";
		}
		#endregion
	}
}
