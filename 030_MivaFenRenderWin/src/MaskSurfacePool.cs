/*
 * Keeps up to eight spare mask surfaces for reuse. Acquire removes and returns the smallest pooled
 * surface that is at least the requested size, or null when none fits. Release puts a surface back
 * while the pool holds fewer than eight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class MaskSurfacePool
	{
		private System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface> surfaces;


		internal MaskSurfacePool()
		{
			surfaces = new System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface>();
		}


		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface Acquire(int minWidth, int minHeight)
		{
			if (surfaces.Count == 0)
			{
				return null;
			}
			// Best fit by area. For a 100x50 request, pooled surfaces of 200x60 (12000) and 120x80
			// (9600) both fit, so 120x80 is chosen.
			int bestArea = int.MaxValue;
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface best = null;
			foreach (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface current in surfaces)
			{
				int width = current.MaskBounds.Width;
				int height = current.MaskBounds.Height;
				if (width >= minWidth && height >= minHeight && width * height < bestArea)
				{
					best = current;
					bestArea = width * height;
				}
			}
			if (best != null)
			{
				surfaces.Remove(best);
			}
			return best;
		}


		internal void Release(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface)
		{
			// Once eight surfaces are pooled, further releases are dropped. Because the pool is a
			// set, releasing the same surface twice adds it once.
			if (surfaces.Count < 8)
			{
				surfaces.Add(surface);
			}
		}
	}
}
