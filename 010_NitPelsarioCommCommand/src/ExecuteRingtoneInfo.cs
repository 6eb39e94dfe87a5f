/*
 * Sets up the ringtone command frame: FieldFT 0x7D, FieldFC F0 09, PD {3}. The two-argument
 * constructor sets FT first, then calls Init. Because FT is not 0x7E, UpdateFieldINFO writes the
 * three-byte layout: the event, then the index high byte first.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Class defining an ExecuteRingtoneInfo Frame message
	/// </summary>
	[Guid("4E715640-08C9-4be3-BB32-5E204EEB49D9")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class ExecuteRingtoneInfo : RingtoneInfo
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ExecuteRingtoneInfo()
			: base()
		{
			FieldFT = 0x7D;
			FieldFC = new byte[] {0xF0, 0x09 };
			FieldPD = new byte[1] { 3 };
		}

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="RingtoneEvent">ringtone event</param>
		/// <param name="RingtoneIndex">ringtone index</param>
		public ExecuteRingtoneInfo(byte RingtoneEvent, ushort RingtoneIndex)
		{
			FieldFT = 0x7D;
			FieldFC = new byte[] { 0xF0, 0x09 };
			FieldPD = new byte[1] { 3 };
			// Must follow the FT assignment; with FT still 0, UpdateFieldINFO would also take the
			// three-byte branch, but a later FT change would not rebuild INFO.
			Init(RingtoneEvent, RingtoneIndex);
		}

		private ExecuteRingtoneInfo(RingtoneInfo si)
			: base(si)
		{
		}
	
		#endregion	

		#region IMessage members
		
		[DispId(60)]
		override public IMessage Clone()
		{
			// Rebuilds the copy from the two public fields, so INFO is regenerated through Init
			// rather than copied.
			return new ExecuteRingtoneInfo(RingtoneEvent, RingtoneIndex);
		}
		
		[DispId(61)]
		override public string ToString()
		{
			return "ExecuteRingtoneInfo";
		}
		#endregion
	}
}
