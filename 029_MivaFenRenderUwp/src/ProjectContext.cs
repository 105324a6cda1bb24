/*
 * Fills y bytes of glyph, starting at index x, with color.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	class ProjectContext
	{
		internal static void DisableSelection(byte[] glyph, int x, byte color, int y)
		{
			for (int i = 0; i < y; i++)
			{
				glyph[x + i] = color;
			}
		}
	}
}
