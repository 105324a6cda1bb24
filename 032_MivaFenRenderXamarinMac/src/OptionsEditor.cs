/*
 * Returns one-byte palette indexes, read row-major from the first strip, for the ViewLayout-based
 * sampler, with 0 for any position outside the strip.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal class OptionsEditor : ViewLayout
{
	internal OptionsEditor(PdfVisualImage image, ImageToken transform, byte alpha)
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
