/*
 * Pools up to eight mask rendering surfaces for reuse: ViewReference adds a surface while fewer
 * than eight are held, and SplitClient removes and returns the held surface with the smallest area
 * that is at least minWidth by minHeight, or null when none fits.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class Activity
	{
		private HashSet<IMaskRenderingSurface> maskSurfaces;

		internal Activity()
		{
			maskSurfaces = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface SplitClient(int minWidth, int minHeight)
		{
			if (maskSurfaces.Count == 0)
				return null;
			int minArea = int.MaxValue;
			IMaskRenderingSurface result = null;
			int width;
			int height;
			foreach (IMaskRenderingSurface surface in maskSurfaces)
			{
				width = surface.MaskBounds.Width;
				height = surface.MaskBounds.Height;
				if (width >= minWidth && height >= minHeight)
				{
					// The strict comparison keeps whichever surface the set enumerates first on
					// equal areas; for example, 10x10 and 20x5 both give 100.
					if (width*height < minArea)
					{
						result = surface;
						minArea = width*height;
					}
				}
			}
			if (result != null)
				maskSurfaces.Remove(result);
			return result;
		}

		internal void ViewReference(IMaskRenderingSurface surface)
		{
			if (maskSurfaces.Count < 8)
			{
				maskSurfaces.Add(surface);
			}
		}
	}
}
