/*
 * Reads single values from a palette image's childQuery buffer.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	class QueueSite : ReferenceTree
	{
		internal QueueSite(PdfVisualImage image, TemplateDictionary mapper, DiskScope colorConverter, byte alpha)
			: base(image, mapper, colorConverter, image.Palette, alpha)
		{
			timerCount = 1;
		}

		internal override int BatchBuildSelection(int x, int y)
		{
			// Coordinates outside rootValues or namesID are clamped to the nearest edge, e.g. x =
			// -3 reads column 0. Rows are nextOutput.Width entries apart.
			if (x < 0)
			{
				x = 0;
			}
			if (x >= rootValues)
			{
				x = rootValues - 1;
			}

			if (y < 0)
			{
				y = 0;
			}
			if (y >= namesID)
			{
				y = namesID - 1;
			}

			return childQuery[y * nextOutput.Width + x];
		}
	}
}
