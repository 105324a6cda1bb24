/*
 * Reads palette indices packed 1, 2 or 4 bits per sample (8 otherwise) for SymbolSite's filtered
 * resampling, clamping coordinates to the image so callers may ask beyond its edges.
 * CleanAssistant returns a single index. AllocateDialog copies a clamped rectangle of indices into
 * a buffer, one byte each.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class FunctionTable : SymbolSite
	{
		int
			bitMask,
			pixelsPerByte,
			stride,
			bitsPerComponent;

		internal FunctionTable(PdfVisualImage image, ProjectInvoker invoker, ProcessSerializer filter, byte[] palette, byte alpha)
			: base(image, invoker, filter, palette, alpha)
		{
			userDataInstance = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;

			// stride is the number of bytes per byte-aligned row: a width of 9 at 1 bit needs (9 +
			// 7) / 8 = 2 bytes.
			switch (bitsPerComponent)
			{
				case 1:
					bitMask = 0x1;
					stride = (addressID + 7) / 8;
					break;

				case 2:
					bitMask = 0x3;
					stride = (addressID + 3) / 4;
					break;

				case 4:
					bitMask = 0xF;
					stride = (addressID + 1) / 2;
					break;

				default:
					bitMask = 0xFF;
					stride = addressID;
					break;
			}
		}

		internal override int CleanAssistant(int x, int y)
		{
			// Clamping repeats edge samples, so filter taps that fall outside the image read the
			// nearest border pixel.
			if (x < 0)
			{
				x = 0;
			}
			if (x >= addressID)
			{
				x = addressID - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= uriHeader)
			{
				y = uriHeader - 1;
			}

			int
				ptr = y * stride + x / pixelsPerByte,
				mask = x % pixelsPerByte,
				bit = (pixelsPerByte - 1 - mask) * bitsPerComponent;

			return ((rootName[ptr] >> bit) & bitMask);
		}

		internal override void AllocateDialog(int left, int top, int width, int height, byte[] buffer)
		{
			int ptX, ptY, ptr, mask, bit;

			// buffer is filled row-major with width entries per row, so it must hold at least
			// width * height bytes.
			for (int y = 0; y < height; y++)
			{
				ptY = top + y;

				if (ptY < 0)
				{
					ptY = 0;
				}

				if (ptY >= uriHeader)
				{
					ptY = uriHeader - 1;
				}

				for (int x = 0; x < width; x++)
				{
					ptX = left + x;

					if (ptX < 0)
					{
						ptX = 0;
					}

					if (ptX >= addressID)
					{
						ptX = addressID - 1;
					}

					// This is the same extraction as CleanAssistant: at 4 bits, ptX = 3 reads byte
					// ptY * stride + 1 shifted right by 0.
					ptr = ptY * stride + ptX / pixelsPerByte;
					mask = ptX % pixelsPerByte;
					bit = (pixelsPerByte - 1 - mask) * bitsPerComponent;

					buffer[y * width + x] = (byte)((rootName[ptr] >> bit) & bitMask);
				}
			}
		}
	}
}
