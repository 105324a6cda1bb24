/*
 * Looks up a pixel's entry in the base class's _options table, first clamping x and y into range
 * so edge pixels repeat.
 */
namespace SeldaZo
{
	using Content;
	using Core;

	internal class BookmarkAttribute : MethodLoader
	{
		internal BookmarkAttribute(PdfVisualImage q, IconSite cp, AssistantTree pr, byte srcBitsPerPixel) : base(q, cp, pr, q.Palette, srcBitsPerPixel)
		{
			idInitialized = 1;
		}

		internal override int AllocateLine(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= xLimitation)
			{
				x = xLimitation - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= zLimitation)
			{
				y = zLimitation - 1;
			}
			// Row-major lookup: x=3, y=2 at width 10 reads entry 23.
			return _options[y * containerList.Width + x];
		}
	}
}
