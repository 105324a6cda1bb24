/*
 * Keeps up to eight spare mask surfaces for reuse. Take removes and returns the smallest pooled
 * surface large enough for the request, or null if none fits. Return adds a surface back unless
 * the pool is full.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
	internal class MaskSurfacePool
	{
		private HashSet<IMaskRenderingSurface> pool;

		internal MaskSurfacePool()
		{
			pool = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface Take(int minWidth, int minHeight)
		{
			if (this.pool.Count == 0)
			{
				return null;
			}
			int smallestArea = int.MaxValue;
			IMaskRenderingSurface best = null;
			int width, height;
			using (HashSet<IMaskRenderingSurface>.Enumerator enumerator = this.pool.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IMaskRenderingSurface surface = enumerator.Current;
					width = surface.MaskBounds.Width;
					height = surface.MaskBounds.Height;
					bool wideEnough =  width >= minWidth;
					bool highEnough =  height >= minHeight;
					// Strictly smaller wins: for a 40x30 request, 100x100 and 50x40 both fit and
					// 50x40 (area 2000) is chosen.
					bool smaller =  width * height < smallestArea;
					if (wideEnough && highEnough && smaller)
					{
						best = surface;
						smallestArea = width * height;
					}
					
				}
			}
			if (best != null)
			{
				this.pool.Remove(best);
			}
			
			return best;
		}

		internal void Return(IMaskRenderingSurface surface)
		{
			// A full pool drops the surface, and the set ignores one already present.
			if (this.pool.Count < 8)
			{
				this.pool.Add(surface);
			}
			
		}
	}
}
