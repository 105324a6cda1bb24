/*
 * Streams a surface of three-byte pixels as four bytes per pixel. It reverses the order of the
 * three source bytes and appends 255 as the fourth byte.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android;
internal class PathProvider : DatabaseType
{
	internal PathProvider(PdfBgrByteRenderingSurface surface) : base(surface)
	{
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (firstLog == 0L || containerEnabled == firstLog)
		{
			return 0;
		}
		int bytesToRead = (int)Math.Min(firstLog - containerEnabled, count);
		count = bytesToRead;
		PdfBgrByteRenderingSurface pdfBgrByteRenderingSurface = windowAvailable as PdfBgrByteRenderingSurface;
		// Maps the output position to a source pixel: every 4 output bytes come from 3 source
		// bytes, so containerEnabled 8 starts reading at index 6.
		int sourceIndex = (int)(containerEnabled / 4) * 3;
		while (count > 0)
		{
			buffer[offset] = pdfBgrByteRenderingSurface.Bitmap[sourceIndex + 2];
			buffer[offset + 1] = pdfBgrByteRenderingSurface.Bitmap[sourceIndex + 1];
			buffer[offset + 2] = pdfBgrByteRenderingSurface.Bitmap[sourceIndex];
			buffer[offset + 3] = byte.MaxValue;
			sourceIndex += 3;
			count -= 4;
			offset += 4;
		}
		containerEnabled += bytesToRead;
		return bytesToRead;
	}
}
