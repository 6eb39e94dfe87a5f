/*
 * Sets up the ringtone response frame: FieldFT 0x7F, FieldFC F0 09, PD {3}. Because FT is not
 * 0x7E, the two-argument constructor's Init builds the three-byte INFO: the event, then the index
 * high byte first.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining a ResponseRingtoneInfo Frame message
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("2414F116-A756-4f57-9315-86D942D6EC24")]
	public class ResponseRingtoneInfo : RingtoneInfo
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ResponseRingtoneInfo()
			: base()
		{
			FieldFT = 0x7F;
			FieldFC = new byte[] {0xF0, 0x09 };
			FieldPD = new byte[1] { 3 };
		}

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="RingtoneEvent">ringtone event</param>
		/// <param name="RingtoneIndex">ringtone index</param>
		public ResponseRingtoneInfo(byte RingtoneEvent, ushort RingtoneIndex)
		{
			FieldFT = 0x7F;
			FieldFC = new byte[] { 0xF0, 0x09 };
			FieldPD = new byte[1] { 3 };
			// Runs after FT is set, so UpdateFieldINFO picks the three-byte layout.
			Init(RingtoneEvent, RingtoneIndex);
		}

		private ResponseRingtoneInfo(RingtoneInfo si)
			: base(si)
		{
		}
	
		#endregion	

		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// Rebuilds the copy from RingtoneEvent and RingtoneIndex, so INFO is regenerated
			// through Init rather than copied.
			return new ResponseRingtoneInfo(RingtoneEvent, RingtoneIndex);
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "ResponseRingtoneInfo";
		}
		#endregion
	}
}
