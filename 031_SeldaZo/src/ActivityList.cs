/*
 * Reads palette indices from images whose samples are packed several per byte, earlier samples in
 * higher bits, for WindowStack's bilinear filter. The constructor precomputes the mask, the
 * samples per byte and the row stride in bytes.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class ActivityList : WindowStack
	{
		private int sampleMask;

		private int samplesPerByte;

		private int rowStride;

		private int bitsPerSample;

		internal ActivityList(PdfVisualImage image, ConnectionFactory mapper, byte[] palette, byte alpha)
			: base(image, mapper, palette, alpha)
		{
			syncObjectHandle = 1;
			bitsPerSample = image.BitsPerComponent;
			samplesPerByte = 8 / bitsPerSample;
			switch (bitsPerSample)
			{
			case 1:
				sampleMask = 1;
				// Each row starts on a byte boundary, so the stride rounds up: a 10-pixel row at 1
				// bit per sample takes (10 + 7) / 8 = 2 bytes.
				rowStride = (image.Width + 7) / 8;
				break;
			case 2:
				sampleMask = 3;
				rowStride = (image.Width + 3) / 4;
				break;
			case 4:
				sampleMask = 15;
				rowStride = (image.Width + 1) / 2;
				break;
			default:
				sampleMask = 255;
				rowStride = image.Width;
				break;
			}
		}

		internal override int UncheckTextFile(int x, int y)
		{
			byte[] strips = (namesToken.ImageStream as PdfImageStream).Strips[0];
			int index = y * rowStride + x / samplesPerByte;
			int position = x % samplesPerByte;
			// At 1 bit per sample, x = 9 reads byte 1 of the row with shift (8 - 1 - 1) × 1 = 6.
			int shift = (samplesPerByte - 1 - position) * bitsPerSample;
			return (strips[index] >> shift) & sampleMask;
		}
	}
}
