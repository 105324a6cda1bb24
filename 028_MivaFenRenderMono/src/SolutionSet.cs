/*
 * Keeps a small pool of mask rendering surfaces for reuse. SplitImage adds a surface unless eight
 * are already held, and ProcessBookmark removes and returns the smallest-area surface that is
 * large enough.
 */
using System;
using System.Collections.Generic;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class SolutionSet
	{
		internal SolutionSet()
		{
			this.surfaces = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface ProcessBookmark(int minWidth, int minHeight)
		{
			if (this.surfaces.Count == 0) return null;

			int smallestArea = Int32.MaxValue;

			IMaskRenderingSurface result = null;

			foreach (IMaskRenderingSurface current in this.surfaces)
			{
				int width = current.MaskBounds.Width;
				int height = current.MaskBounds.Height;

				// For a 10x10 request, a 10x20 surface (area 200) beats a 15x15 one (area 225). On
				// equal areas, the first surface enumerated is kept.
				if (width >= minWidth && height >= minHeight && width * height < smallestArea)
				{
					result = current;
					smallestArea = width * height;
				}
			}

			if (result != null) this.surfaces.Remove(result);

			return result;
		}

		internal void SplitImage(IMaskRenderingSurface surface)
		{
			// Once eight surfaces are held, further ones are dropped without being stored.
			if (this.surfaces.Count < 8)
			{
				this.surfaces.Add(surface);
			}
		}

		private HashSet<IMaskRenderingSurface> surfaces;
	}
}
