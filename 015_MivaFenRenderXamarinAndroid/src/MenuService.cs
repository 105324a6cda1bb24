/*
 * Extracts single-component samples packed 1, 2, 4 or 8 bits each into bytes. The constructor
 * works out the row size and mask once, so EditForm can locate any pixel's bits with arithmetic
 * alone.
 */
using MivaFen;
using MivaFen.Render.Xamarin.Android.Models;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering.Core;
using MivaFen.Content.Common;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Core.Encryption;
using MivaFen.Core.Primitives;

namespace MivaFen.Render.Xamarin.Android {
	/// <summary>
	/// Represents single component image with packed samples.
	/// </summary>
	internal class MenuService : TemplateQueue {
		private int sampleMask;
		private int samplesPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;
		/// <summary>
		/// Constructor.
		/// </summary>
		internal MenuService(MivaFen.Content.PdfVisualImage image, FormConverter converter, byte[] data, byte mode) : base(image, converter, data, mode) {
			sessionMap = 1;
			bitsPerComponent = image.BitsPerComponent;
			samplesPerByte = 8 / bitsPerComponent;
			// Rows are padded to whole bytes, so a 10-pixel row at 2 bits takes (10 + 3) / 4 = 3
			// bytes. The default branch stores one whole byte per sample.
			switch (bitsPerComponent) {
				case 1:
					sampleMask = 1;
					bytesPerRow = (image.Width + 7) / 8;
					break;
				case 2:
					sampleMask = 3;
					bytesPerRow = (image.Width + 3) / 4;
					break;
				case 4:
					sampleMask = 15;
					bytesPerRow = (image.Width + 1) / 2;
					break;
				default:
					sampleMask = 255;
					bytesPerRow = image.Width;
					break;
			}
		}
		/// <summary>
		/// Samples sit most significant bits first in the image stream's first strip. At 2 bits
		/// with 3-byte rows, x = 5 reads byte y * 3 + 1, slot 1, shift (4 - 1 - 1) * 2 = 4, giving
		/// (byte &gt;&gt; 4) &amp; 3.
		/// </summary>
		internal override int EditForm(int x, int y) {
			byte[] samples = (nextOptions.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int byteIndex = y * bytesPerRow + x / samplesPerByte;
			int sampleIndex = x % samplesPerByte;
			int shift = (samplesPerByte - 1 - sampleIndex) * bitsPerComponent;
			return (samples[byteIndex] >> shift) & sampleMask;
		}
	}
}
