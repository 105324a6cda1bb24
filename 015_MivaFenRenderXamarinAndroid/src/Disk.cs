/*
 * Streams an RGBA surface's integer pixels as bytes, least significant byte first. byteIndex and
 * pixelIndex persist between Read calls, so a read that ends partway through a pixel resumes there
 * on the next call.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android;
internal class Disk : DatabaseType
{
	private readonly byte[] shifts;
	private int byteIndex;
	private int pixelIndex;

	internal Disk(PdfRgbaIntRenderingSurface surface) : base(surface)
	{
		byteIndex = (pixelIndex = 0);
		this.shifts = new byte[4]
		{
			0, 8, 16, 24
		};
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (firstLog == 0L || containerEnabled == firstLog)
		{
			return 0;
		}
		// Caps the request at the bytes left before firstLog: with firstLog 10, containerEnabled 8
		// and count 100, two bytes are copied.
		int bytesToRead = (int)Math.Min(firstLog - containerEnabled, count);
		count = bytesToRead;
		PdfRgbaIntRenderingSurface pdfRgbaIntRenderingSurface = windowAvailable as PdfRgbaIntRenderingSurface;
		while (count > 0)
		{
			buffer[offset] = (byte)((pdfRgbaIntRenderingSurface.Bitmap[pixelIndex] >> shifts[byteIndex]) & 0xFF);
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
