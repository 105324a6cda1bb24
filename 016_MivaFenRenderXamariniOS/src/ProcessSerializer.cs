/*
 * Unpacks palette indices stored at 1, 2, 4 or 8 bits per pixel for AssemblyDesigner's
 * nearest-palette lookup.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ProcessSerializer : AssemblyDesigner
	{
		private int bitMask;
		private int pixelsPerByte;
		private int rowStride;
		private int bitsPerComponent;
		
		internal ProcessSerializer(PdfVisualImage image, 
						  EditorSerializer interpolator, 
						  byte[] palette, 
						  byte alpha) :
			base(image, interpolator, palette, alpha)
		{
			this.pathToken = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			// Pixels per byte, for example 2 at 4 bits.
			this.pixelsPerByte = 8 / this.bitsPerComponent;

			switch (this.bitsPerComponent)
			{
				case 1:
					this.bitMask = 1;
					// Rows are byte-aligned: width 10 at 1 bit takes (10 + 7) / 8 = 2 bytes.
					this.rowStride = (image.Width + 7) / 8;
					break;
				case 2:
					this.bitMask = (1 << 2) - 1;
					this.rowStride = (image.Width + 3) / 4;
					break;
				case 4:
					this.bitMask = (1 << 4) - 1;
					this.rowStride = (image.Width + 1) / 2;
					break;
				// With 8 bits there is one pixel per byte, so rowStride equals the width; bit
				// depths other than 1, 2, 4 or 8 make the divide or shift
				// misbehave.
				default:
					this.bitMask = 0xFF;
					this.rowStride = image.Width;
					break;

			}
		}

		internal override int SelectTextFile(int x, 
											 int y)
		{
			byte[] lastMangerRef = (this.windowHeader.ImageStream as PdfImageStream).Strips[0];

			// Pixels are packed from the high bits down: at 2 bits, x 5 is byte 1, slot 1, shift
			// (3 − 1) × 2 = 4, mask 3.
			int i = (y * this.rowStride) + (x / this.pixelsPerByte);

			int j = x % this.pixelsPerByte;
			int shift = ((this.pixelsPerByte - 1) - j) * this.bitsPerComponent;
			return (lastMangerRef[i] >> shift) & this.bitMask;
		}

	}
}
