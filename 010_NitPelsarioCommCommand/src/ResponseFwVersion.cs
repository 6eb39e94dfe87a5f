/*
 * Sets up the firmware version response: FieldFT 0x7F, FieldFC 0x81, PD {3}, and a three-byte INFO
 * of version, release and build. The default constructor leaves INFO as three zero bytes. The
 * three-argument constructor chains to it and then calls Init, which rewrites every frame field
 * and fills INFO and the properties.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("380615B3-C548-437f-B055-505A4752B461")]
	public class ResponseFwVersion : FwVersion
	{
		#region Constructor of the class

		/// <summary>
		/// Class Constructor
		/// </summary>
		public ResponseFwVersion()
			: base()
		{
			FieldFT = 0x7F;
			FieldFC = new byte[1] { 0x81 };
			FieldPD = new byte[1] { 0x03 };
			// This goes through the FwVersion override, so the three zero bytes also set Version,
			// Release and Build to 0.
			FieldINFO = new byte[3];
		}

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="version">fw version</param>
		/// <param name="release">fw release</param>
		/// <param name="build">fw build</param>
		public ResponseFwVersion(byte version, byte release, byte build)
			: this()
		{
			Init(version, release, build);
		}

		#endregion

		#region Initialization of the class

		/// <summary>
		/// Initialize ResponseFwVersion
		/// </summary>
		/// <param name="version">fw version</param>
		/// <param name="release">fw release</param>
		/// <param name="build">fw build</param>
		[DispId(50)]
		public void Init(byte version, byte release, byte build)
		{
			FieldFT = 0x7F;
			FieldFC = new byte[1] { 0x81 };
			FieldPD = new byte[1] { 0x03 };
			// The setter already decodes these bytes, so the explicit assignments below give the
			// same values. For example, Init(2, 5, 11) gives INFO {2, 5, 11}, Version 2, Release 5
			// and Build 11.
			FieldINFO = new byte[3] { version, release, build };

			Version = version;
			Release = release;
			Build	 = build;
		}

		#endregion

		# region IMessage Members

		[DispId(51)]
		override public string ToString()
		{
			return "ResponseFwVersion";
		}

		[DispId(52)]
		override public IMessage Clone()
		{
			// Starts from the default constructor, then overwrites PD and INFO with copies. The
			// INFO assignment restores the three properties through the FwVersion setter.
			ResponseFwVersion Fw_Version = new ResponseFwVersion();
			#region Cloning Pd content
			byte[] ArrayPd = null;
			
			if (FieldPD != null)
			{
				ArrayPd = new byte[FieldPD.Length];
				for (int i = 0; i < FieldPD.Length; i++)
				{
					ArrayPd[i] = FieldPD[i];
				}
			}
			
			Fw_Version.FieldPD = ArrayPd;
			
			#endregion
			
			#region Cloning Value Content
			byte[] ArrayVal = null;
			
			if (FieldINFO != null)
			{
				ArrayVal = new byte[FieldINFO.Length];
				for (int i = 0; i < FieldINFO.Length; i++)
				{
					ArrayVal[i] = FieldINFO[i];
				}
			}
			
			Fw_Version.FieldINFO = ArrayVal;
			
			#endregion

			return Fw_Version;
		}

		#endregion
	}
}
