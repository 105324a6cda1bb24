/*
 * Keeps at most eight idle mask surfaces for reuse: Acquire removes and returns the smallest-area
 * pooled surface whose mask bounds cover the requested size, or null if none fits, and Release
 * puts a surface back unless the pool already holds eight.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class MaskSurfacePool
	{
		private System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface> surfaces;

		internal MaskSurfacePool() {
			surfaces = new System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface>();
		}

		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface Acquire(int requiredWidth, int requiredHeight)
		{
			if (this.surfaces.Count == 0)
			{
				return null;
			}

			// The tightest fit wins: for a 10x10 request, pooled 20x20 (area 400) and 12x15 (area
			// 180) both fit, and the 12x15 one is returned.
			int smallestArea = int.MaxValue;
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface bestSurface = null;

			int width, height;

			using (System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface>.Enumerator enumerator = this.surfaces.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface = enumerator.Current;
					width = surface.MaskBounds.Width;
					height = surface.MaskBounds.Height;
					if (width >= requiredWidth && height >= requiredHeight)
					{
						if (width * height < smallestArea)
						{
							bestSurface = surface;
							smallestArea = width * height;
						}
					}
				}
			}

			if (bestSurface != null)
			{
				// Taking it out of the set keeps the same surface from going to a second caller
				// until it is released.
				this.surfaces.Remove(bestSurface);
			}

			return bestSurface;
		}

		internal void Release(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface)
		{
			if (this.surfaces.Count < 8)
			{
				this.surfaces.Add(surface);
			}
		}
	}
}
