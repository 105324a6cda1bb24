/*
 * Pools up to eight mask surfaces for reuse: CopyPackage removes and returns the smallest-area
 * surface at least width by height, or null when none fits, and DetachMenu puts one back.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System.Collections.Generic;
	using Rendering.RenderingSurfaces;

	internal class DirectoryLoader
	{
		private readonly HashSet<IMaskRenderingSurface> surfaces;

		internal DirectoryLoader()
		{
			surfaces = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface CopyPackage(int width, int height)
		{
			if (surfaces.Count == 0)
			{
				return null;
			}

			var smallestArea = int.MaxValue;
			IMaskRenderingSurface bestSurface = null;

			foreach (var surface in surfaces)
			{
				var surfaceWidth = surface.MaskBounds.Width;
				var surfaceHeight = surface.MaskBounds.Height;
				if (surfaceWidth >= width && surfaceHeight >= height && surfaceWidth * surfaceHeight < smallestArea)
				{
					bestSurface = surface;
					smallestArea = surfaceWidth * surfaceHeight;
				}
			}

			if (bestSurface != null)
			{
				surfaces.Remove(bestSurface);
			}

			return bestSurface;
		}

		internal void DetachMenu(IMaskRenderingSurface surface)
		{
			// When eight are already held the surface is simply not kept, and the set ignores a
			// duplicate.
			if (surfaces.Count < 8)
			{
				surfaces.Add(surface);
			}
		}
	}
}
