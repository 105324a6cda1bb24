/*
 * Supplies one-byte palette indexes to the filtered resampler and clamps the requested column and
 * row to the image, so that filter taps past an edge repeat the edge pixel; an index outside the
 * cached strip still gives 0.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac;

internal class DiskSet : ReferenceInfo
{
	internal DiskSet(PdfVisualImage image, ImageToken transform, ActivityType filter, byte alpha)
		: base(image, transform, filter, image.Palette, alpha)
	{
		nextKeywords = 1;
	}

	internal override int ProcessImage(int column, int row)
	{
		if (column < 0)
		{
			column = 0;
		}
		if (column >= windowCollection)
		{
			column = windowCollection - 1;
		}
		if (row < 0)
		{
			row = 0;
		}
		if (row >= nodeInstance)
		{
			row = nodeInstance - 1;
		}
		int index = row * currentHandler.Width + column;
		if (index < 0 || index >= reasonCache.Length)
		{
			return 0;
		}
		return reasonCache[index];
	}
}
