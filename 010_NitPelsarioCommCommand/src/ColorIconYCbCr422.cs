/*
 * Holds a color icon message whose INFO bytes are decoded when assigned. Bytes 0–1 are a
 * big-endian progressive index, byte 2 is the width and byte 3 the height. Clone copies PD and
 * INFO element by element into a new instance, and that assignment rebuilds the decoded properties
 * in the copy.
 */
using System.Runtime.InteropServices;

namespace Nit.Pelsario.Comm.Command
{
	[Guid("8076319E-50E8-45bf-BE2C-651BB9E48D38")]
	public class ColorIconYCbCr422 : Message
	{
		public ColorIconYCbCr422()
		{}

		/// <summary>
		/// Progressive index of the color icon
		/// </summary>
		[DispId(40)]
		public short IconProgressiveIndex  { get; internal set; }

		/// <summary>
		/// Width in pixels
		/// </summary>
		[DispId(41)]
		public byte WidthPixel { get; internal set; }

		/// <summary>
		/// Height in pixels
		/// </summary>
		[DispId(42)]
		public byte HeightPixel { get; internal set; }

		/// <summary>
		/// Array that contains the bitmap
		/// </summary>
		[DispId(43)]
		public byte[] BitmapArray { get; internal set; }

		/// <summary>
		/// Declared with new rather than override. The decoding runs only when the caller's
		/// reference is typed ColorIconYCbCr422 or a subclass; through a Message reference only the
		/// base setter runs.
		/// </summary>
		[DispId(44)]
		public new byte[]  FieldINFO
		{
			set
			{
				base.FieldINFO = value;

				// A null value or one shorter than four bytes is still stored, but the earlier
				// index, width and height are kept.
				if ((value != null) && (value.Length >= 4))
				{
					// BitConverter uses the host's byte order, so the bytes are swapped into tmp.
					// On a little-endian host, INFO 0x01 0x02 yields index 0x0102 = 258.
					byte[] tmp = new byte[2];
					tmp[1] = FieldINFO[0];
					tmp[0] = FieldINFO[1];
					IconProgressiveIndex = System.BitConverter.ToInt16(tmp, 0);
					WidthPixel			 = FieldINFO[2];
					HeightPixel			 = FieldINFO[3];
				}
			}
			get
			{
				return base.FieldINFO;
			}
		}

		[DispId(45)]
		public override string ToString()
		{
			return "ColorIconYCbCr422";
		}

		#region IMessage Members

		[DispId(46)]
		public override IMessage Clone()
		{
			ColorIconYCbCr422 FctRC = new ColorIconYCbCr422();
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
			
			FctRC.FieldPD = ArrayPd;
			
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
			
			FctRC.FieldINFO = ArrayVal;
			
			#endregion

			return FctRC;
		}
		#endregion
	}
}
