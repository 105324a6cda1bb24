/*
 * Pools at most eight mask surfaces for reuse. DeleteMenu removes and returns the smallest pooled
 * surface large enough for a request, or null. FindCondition puts one back, dropping it when the
 * pool is full.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class LineFactory
	{
		private const int CMAX = 8;
		private HashSet<IMaskRenderingSurface> cache;

		internal LineFactory()
		{
			cache = new HashSet<IMaskRenderingSurface>();

		}

		internal IMaskRenderingSurface DeleteMenu(int width, int height)
		{
			if (cache.Count == 0)
			{
				return null;
			}

			int area = int.MaxValue;
			IMaskRenderingSurface result = null;
			int w, h;

			foreach (var surface in cache)
			{
				w = surface.MaskBounds.Width;
				h = surface.MaskBounds.Height;
				// Strict less-than keeps the first of equal-area fits; a 100 by 50 request picks
				// 120 by 60 over 200 by 60.
				if (w >= width && h >= height && w * h < area)
				{
					result = surface;
					area = w * h;
				}
			}

			if (result != null)
			{
				var success = cache.Remove(result);
			}

			return result;
		}

		internal void FindCondition(IMaskRenderingSurface source)
		{
			if (cache.Count < CMAX)
			{
				var success = cache.Add(source);
			}
		}
	}
}
