/*
 * Reads single-channel samples packed at 1, 2, 4 or 8 bits per pixel directly from the first strip
 * of the image's PdfImageStream. It uses the same mask, row stride and highest-bits-first layout
 * as DeviceSerializer.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DomainDictionary : DeviceEditor
	{
		private int _mask;
		private int _pixelsPerByte;
		private int _bytesPerLine;
		private int _bitsPerComponent;

		internal DomainDictionary(PdfVisualImage image, GroupOptions coder1, byte[] secondPixelArray, byte matteColorComponent)
			: base(image, coder1, secondPixelArray, matteColorComponent)
		{
			maxChannels = 1;
			_bitsPerComponent = image.BitsPerComponent;
			_pixelsPerByte = 8 / _bitsPerComponent;
			switch (_bitsPerComponent)
			{
				case 1:
					_mask = 0x01;
					_bytesPerLine = (image.Width + 7) / 8;
					break;
				case 2:
					_mask = 0x03;
					_bytesPerLine = (image.Width + 3) / 4;
					break;
				case 4:
					_mask = 0x0f;
					_bytesPerLine = (image.Width + 1) / 2;
					break;
				default:
					_mask = 0xFF;
					_bytesPerLine = image.Width;
					break;
			}
		}

		internal override int NodeModifier(int x, int y)
		{
			// The strip is fetched on every call, and coordinates are not clamped here, so x and y
			// must already lie inside the image.
			byte[] sourceData = (Image.ImageStream as PdfImageStream).Strips[0];
			/* Lookup */
			int byte1D = y * _bytesPerLine + x / _pixelsPerByte;
			int pixelOffset = x % _pixelsPerByte;
			int rightShift = ((_pixelsPerByte - 1 - pixelOffset) * _bitsPerComponent);
			return (sourceData[byte1D] >> rightShift) & _mask;
		}
	}
}
