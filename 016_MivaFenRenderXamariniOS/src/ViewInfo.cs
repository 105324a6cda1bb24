/*
 * Keeps up to eight spare mask surfaces. UpdateCommand removes and returns the smallest-area
 * surface that is at least width by height, or null if none fits, and RemoveAddin puts a surface
 * back unless the pool already holds eight.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ViewInfo
	{
		HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface> _pool;

		internal ViewInfo()
		{
			_pool = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface UpdateCommand (int width, int height)
		{
			if (_pool.Count == 0)
				return null;
			int num = Int32.MaxValue;
			IMaskRenderingSurface m = null;
			foreach (IMaskRenderingSurface item in _pool) {
				int num2 = item.MaskBounds.Width;
				int num3 = item.MaskBounds.Height;
				// Strict < keeps the first match among equal areas, in HashSet enumeration order.
				if (num2 >= width && num3 >= height && num2 * num3 < num) {
					m = item;
					num = num2 * num3;
				}
			}
			if (m != null)
				_pool.Remove (m);
			return m;
		}

		internal void RemoveAddin (IMaskRenderingSurface surface)
		{
			if (_pool.Count < 8)
				_pool.Add (surface);
		}
	}
}
