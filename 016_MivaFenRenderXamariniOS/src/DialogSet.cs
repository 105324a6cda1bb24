/*
 * Decodes packed colour indices of 1, 2, 4 or 8 bits for ContextList, so its filtered rendering
 * reads real colour-map entries. AddMenuItem copies a clamped rectangle of those indices into a
 * byte buffer.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DialogSet : ContextList
	{
		private int ncomp;
		private int Nh;
		private int Nw;
		private int bpc;

		internal DialogSet(PdfVisualImage image, AddinFactory screen, EditorDesigner blackPoint, byte[] data,
			byte angle) : base(image, screen, blackPoint, data, angle)
		{
			firstUserData = 1;
			bpc = image.BitsPerComponent;
			// Nw pixels share one byte, and ncomp masks one index. Nh is the row stride rounded up
			// to whole bytes; for example, width 10 at 2 bits gives 3.
			Nw = 8/bpc;
			switch (bpc)
			{
				case 1:
					ncomp = 1;
					Nh = (ct_imgW + 7)/8;
					break;
				case 2:
					ncomp = 3;
					Nh = (ct_imgW + 3)/4;
					break;
				case 4:
					ncomp = 15;
					Nh = (ct_imgW + 1)/2;
					break;
				// Any other depth is read as one byte per pixel with a full 8-bit mask.
				default:
					ncomp = 255;
					Nh = ct_imgW;
					break;
			}
		}

		internal override int ReplaceVector(int x, int y)
		{
			if (x < 0)
				x = 0;
			if (x >= ct_imgW)
				x = ct_imgW - 1;
			if (y < 0)
				y = 0;
			if (y >= cy_first)
				y = cy_first - 1;
			int ii = y*Nh + x/Nw;
			int jj = x%Nw;
			// Earlier pixels sit in higher bits; with bpc 2 and x = 5, jj = 1 and the index is
			// (byte >> 4) & 3.
			int sh = (Nw - 1 - jj)*bpc;
			return (ic_data[ii] >> sh) & ncomp;
		}

		internal override void AddMenuItem(int cx, int cy, int cw, int ch, byte[] pixels)
		{
			{
				// Coordinates outside the image are clamped to the edge, the same as in
				// ReplaceVector, so every rectangle cell gets a value.
				for (int j = 0; j < ch; j++)
				{
					int jy = cy + j;
					if (jy < 0)
						jy = 0;
					if (jy >= cy_first)
						jy = cy_first - 1;
					for (int i = 0; i < cw; i++)
					{
						int ix = cx + i;
						if (ix < 0)
							ix = 0;
						if (ix >= ct_imgW)
							ix = ct_imgW - 1;
						int ii = jy*Nh + ix/Nw;
						int jj = ix%Nw;
						int sh = (Nw - 1 - jj)*bpc;
						pixels[j*cw + i] = (byte) ((ic_data[ii] >> sh) & ncomp);
					}
				}
			}
		}
	}
}
