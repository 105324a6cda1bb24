/*
 * Keeps a small pool of mask rendering surfaces for reuse: handed-back surfaces are stored, and a
 * request for a size takes out the smallest stored surface whose mask bounds fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DiskConverter
	{
		/// <summary>
		/// A set, so handing back the same surface twice stores it once.
		/// </summary>
		HashSet<IMaskRenderingSurface> surfaces;

		internal DiskConverter()
		{
			this.surfaces = new HashSet<IMaskRenderingSurface>();
		}

		/// <summary>
		/// Returns null when the pool is empty or nothing fits, and removes any surface it returns;
		/// e.g. with 100x100 and 50x80 pooled, a 40x40 request gets 50x80 (area 4000).
		/// </summary>
		internal IMaskRenderingSurface PrintDevice(int width, int height)
		{
			if (this.surfaces.Count == 0)
				return null;

			int bestArea = int.MaxValue;
			IMaskRenderingSurface bestSurface = null;

			foreach (var surface in this.surfaces)
			{
				var surfaceWidth = surface.MaskBounds.Width;
				var surfaceHeight = surface.MaskBounds.Height;

				if (surfaceWidth >= width && surfaceHeight >= height && surfaceWidth * surfaceHeight < bestArea)
				{
					bestSurface = surface;
					bestArea = surfaceWidth * surfaceHeight;
				}
			}

			if (bestSurface != null)
				this.surfaces.Remove(bestSurface);

			return bestSurface;
		}

		internal void ClearMemory(IMaskRenderingSurface surface)
		{
			// The pool holds at most 8 surfaces; any handed back beyond that are not stored.
			if (this.surfaces.Count < 8)
			{
				this.surfaces.Add(surface);
			}
		}
	}
}
