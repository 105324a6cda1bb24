/*
 * Reads palette indices packed 1, 2 or 4 bits per sample from the image's first strip, leftmost
 * sample in the highest bits, for the palette-based base class.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class AspectContext : RegistrySettings
	{
		private int sampleMask;

		private int samplesPerByte;

		private int rowStride;

		private int bitsPerComponent;

		

		internal AspectContext(MivaFen.Content.PdfVisualImage image, TemplateInvoker mapper, byte[] palette, byte options)
			: base(image, mapper, palette,  options)
		{

			this.parentWrapper = 1;
			this.bitsPerComponent = image.BitsPerComponent;

			this.samplesPerByte = 8 / this.bitsPerComponent;
			switch (this.bitsPerComponent)
			{
				case 1:
					this.sampleMask = 1;
					// Rows are padded to whole bytes: width 10 at 1 bit needs (10 + 7) / 8 = 2
					// bytes.
					this.rowStride = (image.Width + 7) / 8;
					break;

				case 2:
					this.sampleMask = 3;
					this.rowStride = (image.Width + 3) / 4;
					break;

				case 4:
					this.sampleMask = 15;
					this.rowStride = (image.Width + 1) / 2;
					break;

				default:
					this.sampleMask = 255;
					break;
			}
		}

		internal override int CheckOptions(int x, int y)
		{
			byte[] data = (this.cancelToken.ImageStream as MivaFen.Core.PdfImageStream).Strips[0] ;

			int byteIndex = y * this.rowStride + x / this.samplesPerByte;
			int sampleIndex = x % this.samplesPerByte;
			// At 2 bits and x = 5: 4 samples per byte, byte 1, sample 1, shift (4 - 1 - 1) * 2 =
			// 4, so bits 5–4 are returned.
			int shift = (this.samplesPerByte - 1 - sampleIndex) * this.bitsPerComponent;
			if (byteIndex < 0 || byteIndex >= data.Length)
			{
				return 0;
			}
			return data[byteIndex] >> shift & this.sampleMask;
		}
	}
}
