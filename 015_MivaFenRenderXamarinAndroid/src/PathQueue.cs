/*
 * Reads packed 1-, 2-, 4- or 8-bit samples, high bits first, from rows padded to whole bytes.
 * ClonePage fetches the first strip on every call and does not clamp, so coordinates must lie
 * inside the image.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	class PathQueue: AspectService
	{
		int _mask2;
		int _factor;
		int _bufferbytes;
		int _bitsperpixel;

		internal PathQueue(PdfVisualImage image, DiskStream transform, byte[] palette, byte alpha) : 
			base(image, transform, palette, alpha) 
		{
			generatorPosition = 1;

			_bitsperpixel = image.BitsPerComponent;
			_factor = (8 / _bitsperpixel);

			switch (_bitsperpixel)
			{
				case 1:
					_mask2 = 1;
					_bufferbytes = (image.Width + 7) / 8;
					break;
				case 2:
					_mask2 = 3;
					_bufferbytes = (image.Width + 3) / 4;
					break;
				case 4:
					_mask2 = 15;
					_bufferbytes = (image.Width + 1) / 2;
					break;
				default:
					_mask2 = 255;
					_bufferbytes = image.Width;
					break;
			}
		}

		internal override int ClonePage(int tplanex, int tscanlinex)
		{
			byte[] _imagedata = (timerInitialized.ImageStream as PdfImageStream).Strips[0];

			int byteoffset = tscanlinex * _bufferbytes + tplanex / _factor;
			int offset = tplanex % _factor;
			// At 4 bits, x = 3 gives byte 1, slot 1 and shift (2-1-1)*4 = 0, which selects the low
			// nibble.
			int bitoffset = (_factor - 1 - offset) * _bitsperpixel;

			return (_imagedata[byteoffset] >> bitoffset) & _mask2;
		}
	}
}
