using System.Drawing;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.UI.Common 
{
	/// <summary>
	/// Offers methods to simplify Icon and Image handling and manipulation.
	/// </summary>
	public static class IconHelper
	{
		/// <summary>
		/// Offers common image sizes used in the application.
		/// </summary>
		public static class Sizes
		{
			/// <summary>
			/// Cached so each call returns the same Size value without building a new one.
			/// </summary>
			private static readonly Size m_Size16x16 = new Size(16, 16);
			private static readonly Size m_Size32x32 = new Size(32, 32);

			/// <summary>
			/// Gets the size 16x16.
			/// </summary>
			/// <value>The size16x16.</value>
			public static Size Size16x16
			{
				get { return m_Size16x16; }
			}

			/// <summary>
			/// Gets the size 32x32
			/// </summary>
			/// <value>The size32x32.</value>
			public static Size Size32x32
			{
				get { return m_Size32x32; }
			}
		}		

		/// <summary>
		/// Converts an <see cref="System.Drawing.Icon"/> to an <see cref="System.Drawing.Image"/> 
		/// with the specified <see cref="System.Drawing.Size"/> resizing the original <see cref="System.Drawing.Icon"/>.
		/// </summary>
		/// <param name="icon">The icon to convert.</param>
		/// <param name="size">Size of the <see cref="System.Drawing.Image"/> to generate.</param>
		/// <returns>
		/// A resized <see cref="System.Drawing.Image"/> generated from the input <see cref="System.Drawing.Icon"/>.
		/// If the input <see cref="System.Drawing.Icon"/> is null, then it returns null.
		/// </returns>
		public static Image ConvertIconToImage(this Icon icon, Size size)
		{
			// The null check runs before anything else, so the null branch below is reached only
			// if this precondition does not throw.
			Check.ValidateNotNullPrecondition(icon);
			Check.ValidatePrecondition(!size.IsEmpty);

			if (icon == null)
			{
				return null;
			}

			// Asks the icon for the closest image at this size; the bitmap it yields may still
			// differ from the size requested.
			Icon resizedIcon = new Icon(icon, size);
			Image resizedImage = resizedIcon.ToBitmap();
			// The bitmap already holds the pixels, so the temporary icon can be disposed here.
			resizedIcon.Dispose();

			return _GetResizedImage(resizedImage, size);
		}


		#region Private methods
		private static Image _GetResizedImage(Image img, Size size)
		{
			// An image that already has the requested size is returned as is, with no copy.
			if (img.Size == size)
			{
				return img;
			}

			// Scales the image to fill the whole new bitmap; the smaller bitmap it replaces is not
			// reused.
			Image resizedImage = new Bitmap(size.Width, size.Height);
			Graphics g = Graphics.FromImage(resizedImage);
			g.DrawImage(img, new Rectangle(0, 0, size.Width, size.Height));

			return resizedImage;
		}
		#endregion Private methods
	}
}
