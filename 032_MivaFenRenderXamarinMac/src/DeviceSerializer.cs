/*
 * Reads single-channel samples packed at 1, 2, 4 or 8 bits per pixel from _pixelCache, either one
 * at a time through NodeModifier or as a rectangle through Channel. The constructor derives the
 * bit mask and row stride from BitsPerComponent. Both readers clamp coordinates so out-of-image
 * positions repeat the nearest edge pixel, then locate the byte and shift the sample down.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DeviceSerializer : CommandDictionary
	{
		private int _mask;
		private int _pixelsPerByte;
		private int _bytesPerLine;
		private int _bitsPerComponent;

		internal DeviceSerializer(PdfVisualImage image, GroupOptions coder1, OptionsStack coder2, byte[] sourceData, byte matteColorComponentC)
			: base(image, coder1, coder2, sourceData, matteColorComponentC)
		{
			maxChannels = 1;
			_bitsPerComponent = image.BitsPerComponent;
			_pixelsPerByte = 8 / _bitsPerComponent;
			switch (_bitsPerComponent)
			{
				case 1:
					_mask = 0x01;
					// Rows are padded to whole bytes: a width of 10 at 1 bit gives (10 + 7) / 8 =
					// 2 bytes.
					_bytesPerLine = (_imageWidth + 7) / 8;
					break;
				case 2:
					_mask = 0x03;
					_bytesPerLine = (_imageWidth + 3) / 4;
					break;
				case 4:
					_mask = 0x0f;
					_bytesPerLine = (_imageWidth + 1) / 2;
					break;
				default:
					_mask = 0xFF;
					_bytesPerLine = _imageWidth;
					break;
			}
		}

		internal override int NodeModifier(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}

			if (x >= _imageWidth)
			{
				x = _imageWidth - 1;
			}

			if (y < 0)
			{
				y = 0;
			}

			if (y >= _imageHeight)
			{
				y = _imageHeight-1;
			}

			/* Lookup */
			int byte1D = y * _bytesPerLine + x / _pixelsPerByte;
			int pixelOffset = x % _pixelsPerByte;

			// The first pixel of a byte sits in its highest bits: at 2 bits, x = 5 reads byte 1 at
			// offset 1 with a shift of (4 - 1 - 1) * 2 = 4.
			int rightShift = ((_pixelsPerByte - 1 - pixelOffset) * _bitsPerComponent);

			return (_pixelCache[byte1D] >> rightShift) & _mask;
		}

		internal override void Channel(int x, int y, int w, int h, byte[] values)
		{
			int xx, yy;
			for (int i = 0; i < h; i++)
			{
				yy = y + i;

				if (yy < 0)
				{
					yy = 0;
				}

				if (yy >= _imageHeight)
				{
					yy = _imageHeight - 1;
				}

				for (int j = 0; j < w; j++)
				{
					xx = x + j;

					if (xx < 0)
					{
						xx = 0;
					}

					if (xx >= _imageWidth)
					{
						xx = _imageWidth - 1;
					}

					/* Lookup */

					int byte1D = yy * _bytesPerLine + xx / _pixelsPerByte;
					int pixelOffset = xx % _pixelsPerByte;
					int rightShift = ((_pixelsPerByte - 1 - pixelOffset) * _bitsPerComponent);
					// values is filled row by row, w entries per row, so it needs at least w * h
					// bytes.
					values[i * w + j] = (byte)((_pixelCache[byte1D] >> rightShift) & _mask);
				}
			}
		}
	}
}
