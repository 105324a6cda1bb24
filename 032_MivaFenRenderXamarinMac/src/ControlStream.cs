using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	#region ControlStream

	/// <summary>
	/// Provides methods to calculate PdfVisualBrush for PdfVisualImage with 1, 2, and 4 bits per component.
	/// </summary>
	internal class ControlStream : AspectToken
	{
		private int valueMask;
		private int pixelsPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;

		#region ControlStream(PdfVisualImage bitmap, DomainTree matrix, byte[] palette, byte interpolationMode)

		/// <summary>
		/// Initializes new instance that draws Visual Image with 1, 2, or 4 bits per component.
		/// </summary>
		/// <param name="bitmap">Source PdfVisualImage</param>
		/// <param name="matrix">DomainTree matrix transformation</param>
		/// <param name="palette">Palette</param>
		/// <param name="interpolationMode">Visual interpolation mode</param>
		internal ControlStream(PdfVisualImage bitmap, DomainTree matrix, byte[] palette, byte interpolationMode)
			: base(bitmap, matrix, palette, interpolationMode)
		{
			this.messageLength = 1;
			this.bitsPerComponent = bitmap.BitsPerComponent;
			// 1, 2 and 4 bits give 8, 4 and 2 pixels per byte; any other depth is read as one byte
			// per pixel.
			this.pixelsPerByte = this.bitsPerComponent > 0 ? 8 / this.bitsPerComponent : 1;

			switch ((int)this.bitsPerComponent)
			{
				case 1:
					this.valueMask = 1;
					// Rows are padded to whole bytes: a width of 5 at 4 bits takes 3 bytes.
					this.bytesPerRow = (bitmap.Width + 7) / 8;
					break;
				case 2:
					this.valueMask = 3;
					this.bytesPerRow = (bitmap.Width + 3) / 4;
					break;
				case 4:
					this.valueMask = 15;
					this.bytesPerRow = (bitmap.Width + 1) / 2;
					break;
				default:
					this.valueMask = 255;
					this.pixelsPerByte = 1;
					this.bytesPerRow = bitmap.Width;
					break;
			}
		}

		#endregion

		#region IncreaseOutline(int x, int y)

		/// <summary>
		/// Expects coordinates already clamped by the caller; reading past the data gives index 0.
		/// </summary>
		internal override int IncreaseOutline(int x, int y)
		{
			byte[] bits = (this.currentUrl.ImageStream as PdfImageStream).Strips[0];
			int byteIndex = y * this.bytesPerRow + x / this.pixelsPerByte;
			if (byteIndex < 0 || bits == null || byteIndex >= bits.Length)
				return 0;

			int pixelInByte = x % this.pixelsPerByte;
			int shift = (this.pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;
			// High bits first: at 2 bits, pixel 1 is shifted right by 4.
			return (bits[byteIndex] >> shift) & this.valueMask;
		}

		#endregion
	}

	#endregion
}
