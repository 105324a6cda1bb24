/*
 * Gives DeviceStream the colour index at a pixel for images packed at 1, 2, 4 or other bit depths,
 * with cmap as the colour map.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class FileAttribute : DeviceStream
	{
		private int mask;
		private int pixelsPerByte;
		private int nh;
		private int npec;

		internal FileAttribute(PdfVisualImage image, AddinFactory screen, byte[] cmap, byte ncmap)
			: base(image, screen, cmap, ncmap)
		{
			firstUserData = 1;
			npec = image.BitsPerComponent;
			pixelsPerByte = 8/npec;
			// Rows are padded to whole bytes. Other depths use one pixel per byte and a stride of
			// Width*npec/8 rounded up; for example, 16 bits and width 3 give 6.
			switch (npec)
			{
				case 1:
					mask = 1;
					nh = (image.Width + 7)/8;
					break;
				case 2:
					mask = 3;
					nh = (image.Width + 3)/4;
					break;
				case 4:
					mask = 15;
					nh = (image.Width + 1)/2;
					break;
				default:
					mask = 255;
					pixelsPerByte = 1;
					nh = (image.Width*npec + 7)/8;
					break;
			}
		}

		internal override int ReplaceVector(int x, int y)
		{
			var idata = ((PdfImageStream) lineHandle.ImageStream).Strips[0];
			// The byte offset is x*npec/8, and earlier pixels take the higher bits; for example,
			// npec 4 and x 3 give byte 1, shift 0, low nibble.
			int i = y*nh + x*npec/8;
			int j = x%pixelsPerByte;
			int k = (pixelsPerByte - 1 - j)*npec;
			return (idata[i] >> k) & mask;
		}
	}
}
