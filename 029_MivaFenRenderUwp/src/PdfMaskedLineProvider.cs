/*
 * Reads one sample from the first strip of packed image data at 1, 2, 4 or 8 bits per sample, most
 * significant bits first, with rows padded to whole bytes.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class PdfMaskedLineProvider : PdfComponentProvider
	{
		int step;
		int skip;
		int scale;
		int bits;

		internal PdfMaskedLineProvider(PdfVisualImage activeImage, PdfDecodeParms decodeParms, byte[] data, byte defaultdecode) : base(activeImage, decodeParms, data, defaultdecode)
		{
			DecodeLine = 1;
			scale = activeImage.BitsPerComponent;
			skip = scale > 0 ? 8 / scale : 0;

			switch (scale)
			{
				case 1:
					this.bits = 0x1;
					this.step = (activeImage.Width + 0x7) / 0x8;
					break;
				case 2:
					this.bits = 0x3;
					this.step = (activeImage.Width + 0x3) / 0x4;
					break;
				case 4:
					this.bits = 0xF;
					this.step = (activeImage.Width + 0x1) / 2;
					break;
				default:
					this.bits = 0xFF;
					this.step = activeImage.Width;
					break;
			}
		}

		internal override int GetSample(int xi, int yi)
		{
			byte[] srcdata = (Image.ImageStream as PdfImageStream).Strips[0];

			if (skip <= 0 || srcdata == null || xi < 0 || yi < 0)
			{
				return 0;
			}

			// For example, with 2 bits and width 10, step is 3 and skip is 4. Then xi 5 and yi 1
			// give byte 3 + 1 = 4 and shift (3 - 1) * 2 = 4. Positions past the data return 0.
			long position = (long)yi * step + (xi / skip);
			if (position >= srcdata.Length)
			{
				return 0;
			}

			int index = (int)position;
			int shift = ((skip - 1) - (xi % skip)) * scale;

			return ((srcdata[index] >> shift) & bits);
		}
	}
}
