/*
 * Keeps a small pool of reusable mask surfaces: TestLine hands out and removes the smallest pooled
 * surface big enough for a request, returning null if none fits, and CheckVector puts surfaces
 * back.
 */
using System;
using Foundation;
using UIKit;
using CoreGraphics;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

using MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
	class AspectSettings
	{
		HashSet<IMaskRenderingSurface> activeValues;

		internal AspectSettings()
		{
			activeValues = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface TestLine(int width, int height)
		{
			if (activeValues.Count == 0)
				return null;
			int num = int.MaxValue;
			IMaskRenderingSurface result = null;
			int num2;
			int num3;
			using (HashSet<IMaskRenderingSurface>.Enumerator enumerator = activeValues.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IMaskRenderingSurface current = enumerator.Current;
					num2 = current.MaskBounds.Width;
					num3 = current.MaskBounds.Height;
					// Keeps the fitting surface with the least area; for a 100x50 request, a
					// 120x60 surface (7200) beats 200x100 (20000).
					if (num2 >= width && num3 >= height && num2 * num3 < num)
					{
						result = current;
						num = num2 * num3;
					}
				}
			}
			if (result != null)
			{
				activeValues.Remove(result);
			}
			return result;
		}

		internal void CheckVector(IMaskRenderingSurface area)
		{
			// Caps the pool at 8; further surfaces and duplicates are dropped.
			if (activeValues.Count < 8)
			{
				bool flag = activeValues.Add(area);
			}
		}
	}
}
