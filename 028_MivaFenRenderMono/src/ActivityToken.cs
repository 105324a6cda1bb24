/*
 * Pools up to eight mask rendering surfaces for reuse. Register adds one; CloneDirectory removes
 * and returns the smallest-area surface that covers the requested width and height, or null if
 * none fits.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal class ActivityToken
	{
		private HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface> surfaces;

		internal ActivityToken()
		{
			surfaces = new HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface>();
		}

		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface CloneDirectory(int width, int height)
		{
			if (this.surfaces.Count == 0)
				return null;

			int min = int.MaxValue;
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mem = null;

			foreach (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface bmp in this.surfaces)
			{
				var w = bmp.MaskBounds.Width;
				var h = bmp.MaskBounds.Height;
				// Smallest area wins: for a 10x10 request, 12x12 (144) beats 20x10 (200).
				if (w >= width && h >= height && w * h < min)
				{
					mem = bmp;
					min = w * h;
				}
			}

			if (mem != null)
				this.surfaces.Remove(mem);

			return mem;
		}

		internal void Register(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface)
		{
			// Once eight are held the surface is not kept; an already-held surface is ignored by
			// the set.
			if (this.surfaces.Count < 8)
				this.surfaces.Add(surface);
		}
	}
}
