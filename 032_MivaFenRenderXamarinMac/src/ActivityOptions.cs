/*
 * Supplies 8-bit palette indexes, one byte per pixel in row-major order from the first strip, to
 * the palette-based bilinear sampler, returning index 0 for any position outside the strip.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal class ActivityOptions : NetworkResolver
{
	internal ActivityOptions(PdfVisualImage image, ImageToken transform, byte alpha)
		: base(image, transform, image.Palette, alpha)
	{
		nextKeywords = 1;
	}

	internal override int ProcessImage(int column, int row)
	{
		byte[] strips = (currentHandler.ImageStream as PdfImageStream).Strips[0];
		int index = row * currentHandler.Width + column;
		if (index < 0 || index >= strips.Length)
		{
			return 0;
		}
		return strips[index];
	}
}
