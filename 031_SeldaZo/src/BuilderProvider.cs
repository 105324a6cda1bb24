/*
 * Pools up to eight mask rendering surfaces for reuse: RemoveMethod takes out and returns the
 * smallest-area surface at least as wide and tall as requested, or null if none fits, and
 * QuoteTeltanex returns one to the pool.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;
using System.Linq;

namespace SeldaZo
{
	internal class BuilderProvider
	{
		private HashSet<IMaskRenderingSurface> colors;

		internal BuilderProvider()
		{
			this.colors = new HashSet<IMaskRenderingSurface>();
		}
		internal IMaskRenderingSurface RemoveMethod(int width, int height)
		{
			if (colors.Count == 0)
				return null;
			int size = int.MaxValue;
			IMaskRenderingSurface col = null;
			foreach (IMaskRenderingSurface color in colors)
			{
				int w = color.MaskBounds.Width;
				int h = color.MaskBounds.Height;
				if (w >= width)
				{
					// For a 10x10 request with 20x10 (area 200) and 12x12 (area 144) pooled, both
					// fit and 12x12 wins.
					if (h >= height && w * h < size)
					{
						col = color;
						size = w * h;
					}
				}
			}
			if (col != null)
				colors.Remove(col);
			return col;
		}
		internal void QuoteTeltanex(IMaskRenderingSurface color)
		{
			if (colors.Count < 8)
				colors.Add(color);
		}
	}
}
