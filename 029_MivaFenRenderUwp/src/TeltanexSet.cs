/*
 * Keeps a pool of at most eight mask surfaces: ResolveSymbol adds one, and Disable removes and
 * returns the smallest-area surface that fits the requested size.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class TeltanexSet
	{
		private HashSet<IMaskRenderingSurface> surfaces;

		internal TeltanexSet()
		{
			surfaces = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface Disable(int minWidth, int minHeight)
		{
			if (this.surfaces.Count == 0)
			{
				return null;
			}

			int num = int.MaxValue;
			IMaskRenderingSurface maskSurface = null;

			int width;
			int height;

			foreach (IMaskRenderingSurface item in this.surfaces)
			{
				width = item.MaskBounds.Width;
				height = item.MaskBounds.Height;

				// Best fit: for a 100x100 request, 120x120 (area 14400) beats 200x100 (area
				// 20000). The >= keeps the first surface found among equal areas.
				if (width < minWidth || height < minHeight || (width * height) >= num)
				{
					continue;
				}

				maskSurface = item;
				num = width * height;
			}


			if (maskSurface != null)
			{
				this.surfaces.Remove(maskSurface);
			}

			return maskSurface;
		}

		internal void ResolveSymbol(IMaskRenderingSurface surface)
		{
			// When the pool is full, the surface is not stored.
			if (this.surfaces.Count >= 8)
			{
				return;
			}
			this.surfaces.Add(surface);
		}
	}
}
