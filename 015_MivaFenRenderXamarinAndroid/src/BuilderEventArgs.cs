/*
 * Unpacks 1-, 2-, 4- or 8-bit samples stored high bits first in byte rows, either one at a time or
 * as a block for a caller's filter. The constructor fixes the sample mask and the row stride, and
 * both readers clamp coordinates to the image so edge samples repeat.
 */
using Android.Graphics;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class BuilderEventArgs: GroupCollection
	{
		int _mask;
		int _factor;
		int _bufferbytes;
		int _bitsperpixel;

		internal BuilderEventArgs(PdfVisualImage image, DiskStream transform, MenuTable filter, byte[] palette, byte alpha) : 
			base(image, transform, filter, palette, alpha) 
		{
			generatorPosition = 1;

			_bitsperpixel = image.BitsPerComponent;
			_factor = (8 / _bitsperpixel);

			switch (_bitsperpixel)
			{
				case 1:
					_mask = 1;
					// Rows are padded to whole bytes: a width of 10 at 1 bit gives (10+7)/8 = 2
					// bytes per row.
					_bufferbytes = (keywordsAvailable + 7) / 8;
					break;
				case 2:
					_mask = 3;
					_bufferbytes = (keywordsAvailable + 3) / 4;
					break;
				case 4:
					_mask = 15;
					_bufferbytes = (keywordsAvailable + 1) / 2;
					break;
				default:
					_mask = 255;
					_bufferbytes = keywordsAvailable;
					break;
			}
		}

		internal override int ClonePage(int tplanex, int tscanlinex)
		{
			if (tplanex < 0)
				tplanex = 0;
			if (tplanex >= keywordsAvailable)
				tplanex = keywordsAvailable - 1;

			if (tscanlinex < 0)
				tscanlinex = 0;
			if (tscanlinex >= nextLine)
				tscanlinex = nextLine - 1;

			int byteoffset1 = tscanlinex * _bufferbytes + tplanex / _factor;
			int offset1 = tplanex % _factor;
			// The leftmost sample sits in the high bits: at 2 bits, x = 5 gives byte 1, slot 1 and
			// shift (4-1-1)*2 = 4, so (b >> 4) & 3.
			int bitoffset1 = (_factor - 1 - offset1) * _bitsperpixel;

			return (parentMessage[byteoffset1] >> bitoffset1) & _mask;
		}

		internal override void BatchBuildPartition(int dstxi, int dstyi, int w, int buff2h, byte[] buff2)
		{
			int intxi;
			int finalx;

			int posi;
			int yi;

			for (yi = 0; yi < buff2h; yi++)
			{
				posi = dstyi + yi; //vertical mapped coordinate
				if (posi < 0)
					posi = 0;
				if (posi >= nextLine)
					posi = nextLine - 1;

				for (int i = 0; i < w; i++)
				{
					intxi = dstxi + i; //horizontal mapped input coordinate
					if (intxi < 0)
					{
						intxi = 0;
					}
					if (intxi >= keywordsAvailable)
					{
						intxi = keywordsAvailable - 1;
					}
					finalx = posi * _bufferbytes + intxi / _factor;
					int offset1 = intxi % _factor;
					int bitoffset1 = (_factor - 1 - offset1) * _bitsperpixel;

					// Output is row-major with stride w and one unpacked sample per byte; no
					// vertical flip happens here.
					buff2[yi * w + i] = (byte)((parentMessage[finalx] >> bitoffset1) & _mask);
				}
			}
		}
	}
}
