/*
 * Pools up to eight spare mask surfaces. Acquire removes and returns the smallest-area surface
 * that is at least as wide and tall as asked, or returns null if none fits. Release adds a surface
 * only while the pool holds fewer than eight, so any extra surface is dropped.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;
	using System.Collections.Generic;

	internal class ComponentTree
	{
		private HashSet<IMaskRenderingSurface> pageObjects;

		internal ComponentTree()
		{
			pageObjects = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface Acquire(
			int width,
			int height)
		{
			int surfaceArea;
			int minArea;
			int nextArea;

			if (pageObjects.Count == 0)
			{
				return null;
			}

			minArea = int.MaxValue;

			IMaskRenderingSurface nextObject = null;

			foreach (IMaskRenderingSurface surface in pageObjects)
			{
				nextArea = surface.MaskBounds.Width;
				surfaceArea = surface.MaskBounds.Height;

				// Example: for a 4x4 request with 5x5 and 10x4 pooled, 5x5 wins because its area
				// of 25 is less than 40.
				if (nextArea >= width &&
					surfaceArea >= height &&
					nextArea * surfaceArea < minArea)
				{
					nextObject = surface;
					minArea = nextArea * surfaceArea;
				}
			}

			if (nextObject != null)
			{
				pageObjects.Remove(nextObject);
			}

			return nextObject;
		}

		internal void Release(
			IMaskRenderingSurface surface)
		{
			if (pageObjects.Count < 8)
			{
				pageObjects.Add(surface);
			}
		}
	}
}
