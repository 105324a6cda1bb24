/*
 * Keeps a small pool of reusable mask surfaces. A caller takes the smallest surface that fits a
 * requested size, and that surface leaves the pool. Surfaces are later handed back for reuse.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class GroupDictionary
	{
		private HashSet<IMaskRenderingSurface> _cachedSurfaces;

		internal GroupDictionary()
		{
			_cachedSurfaces = new HashSet<IMaskRenderingSurface>();
		}

		/// <summary>
		/// Picks the best fit by area. For a 100x50 request, a 120x60 surface (7200) beats a
		/// 200x100 one (20000), and a 90x200 one is skipped as too narrow. Returns null if none
		/// fits.
		/// </summary>
		internal IMaskRenderingSurface SplitSolution(int minWidth, int minHeight)
		{
			if (_cachedSurfaces.Count == 0)
			{
				return null;
			}
			int bestArea = int.MaxValue;
			IMaskRenderingSurface maskRenderingSurface = null;
			using (HashSet<IMaskRenderingSurface>.Enumerator enumerator = _cachedSurfaces.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IMaskRenderingSurface current = enumerator.Current;
					int width = current.MaskBounds.Width;
					int height = current.MaskBounds.Height;
					if (width < minWidth || height < minHeight || width * height >= bestArea)
					{
						continue;
					}
					maskRenderingSurface = current;
					bestArea = width * height;
				}
			}
			if (maskRenderingSurface != null)
			{
				_cachedSurfaces.Remove(maskRenderingSurface);
			}
			return maskRenderingSurface;
		}

		internal void SaveOptions(IMaskRenderingSurface renderer)
		{
			// Surfaces handed back once eight are held are dropped, and the set ignores a surface
			// it already holds.
			if (_cachedSurfaces.Count < 8)
			{
				_cachedSurfaces.Add(renderer);
			}
		}
	}
}
