/*
 * Reads a pixel's value from pathID at y times image Width plus x, after clamping x below nextFont
 * and y below rootLog; the constructor passes imageWrapper.Palette to the base.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class QueueSettings : StubHelper
	{
		internal QueueSettings(MivaFen.Content.PdfVisualImage imageWrapper, ProcessFactory filterManager, PathStream stream, byte restoreType) : base(imageWrapper, filterManager, stream, imageWrapper.Palette, restoreType)
		{
			nextFilter = 1;
		}

		internal override int FormatAssembly(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= nextFont)
			{
				x = nextFont - 1;
			}

			if (y < 0)
			{
				y = 0;
			}
			if (y >= rootLog)
			{
				y = rootLog - 1;
			}

			return pathID[y * currentWrapper.Width + x];
		}
	}
}
