/*
 * Reads palette indices packed 1, 2 or 4 bits per sample (8 otherwise) from the image's first
 * strip, so that ToolboxList.SelectSymbol can blend their palette colours.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class ControlDictionary : ToolboxList
	{
		int
			bitMask,
			pixelsPerByte,
			stride,
			bitsPerComponent;

		internal ControlDictionary(PdfVisualImage image, ProjectInvoker invoker, byte[] palette, byte alpha)
			: base(image, invoker, palette, alpha)
		{
			userDataInstance = 1;

			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;

			// Rows start on byte boundaries, so stride rounds the width up: 10 pixels at 2 bits
			// give (10 + 3) / 4 = 3 bytes.
			switch (bitsPerComponent)
			{
				case 1:
					bitMask = 0x1;
					stride = (image.Width + 7) / 8;
					break;

				case 2:
					bitMask = 0x3;
					stride = (image.Width + 3) / 4;
					break;

				case 4:
					bitMask = 0xF;
					stride = (image.Width + 1) / 2;
					break;

				default:
					bitMask = 0xFF;
					break;
			}
		}

		internal override int CleanAssistant(int x, int y)
		{
			byte[]
				rootName = (childKeywords.ImageStream as PdfImageStream).Strips[0];

			// Samples fill each byte from its high bits: at 2 bits, x = 5 reads byte 1 shifted
			// right by (4 - 1 - 1) * 2 = 4.
			int
				ptr = y * stride + x / pixelsPerByte,
				mask = x % pixelsPerByte,
				bit = (pixelsPerByte - 1 - mask) * bitsPerComponent;

			return (rootName[ptr] >> bit) & bitMask;
		}
	}
}
