/*
 * Streams an ARGB surface's integer pixels as bytes, four per pixel, in the order set by shifts.
 * The byte and pixel cursors persist between Read calls, like the read position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android;
internal class LineLayout : DatabaseType
{
	private readonly byte[] shifts;
	private int byteIndex;
	private int pixelIndex;

	internal LineLayout(PdfArgbIntRenderingSurface surface) : base(surface)
	{
		byteIndex = (pixelIndex = 0);
		// Takes bits 16–23, then 8–15, then 0–7, then 24–31 of each pixel, so 0xFF112233 is
		// written as 0x11, 0x22, 0x33, 0xFF.
		this.shifts = new byte[4]
		{
			16, 8, 0, 24
		};
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (firstLog == 0L || containerEnabled == firstLog)
		{
			return 0;
		}
		int bytesToRead = (int)Math.Min(firstLog - containerEnabled, count);
		count = bytesToRead;
		PdfArgbIntRenderingSurface pdfArgbIntRenderingSurface = windowAvailable as PdfArgbIntRenderingSurface;
		while (count > 0)
		{
			buffer[offset] = (byte)((pdfArgbIntRenderingSurface.Bitmap[pixelIndex] >> shifts[byteIndex]) & 0xFF);
			byteIndex++;
			if (byteIndex == 4)
			{
				byteIndex = 0;
				pixelIndex++;
			}
			count--;
			offset++;
		}
		containerEnabled += bytesToRead;
		return bytesToRead;
	}
}
