/*
 * Pools mask rendering surfaces for reuse: RegisterOutline removes and returns the smallest pooled
 * surface that covers the requested size, and PrintTextFile puts one back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using CoreGraphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class WindowList
	{
		private HashSet<IMaskRenderingSurface> surfaces;
		internal WindowList()
		{
			surfaces = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface RegisterOutline(int width, int height)
		{
			if (surfaces.Count == 0)
			{
				return null;
			}
			var bestArea = int.MaxValue;
			IMaskRenderingSurface bestOutline = null;
			int w, h;
			foreach (var outline in surfaces)
			{
				w = outline.MaskBounds.Width;
				h = outline.MaskBounds.Height;
				// The smallest covering area wins, so for a 10x10 request a 12x12 surface (area
				// 144) beats a 20x10 surface (area 200).
				if (w >= width && h >= height && w * h < bestArea)
				{
					bestOutline = outline;
					bestArea = w * h;
				}
			}
			if (bestOutline != null)
			{
				surfaces.Remove(bestOutline);
			}
			return bestOutline;
		}

		internal void PrintTextFile(IMaskRenderingSurface surface)
		{
			// The pool holds at most eight surfaces, and any surface offered beyond that is not
			// kept.
			if (surfaces.Count < 8)
			{
				surfaces.Add(surface);
			}
		}
	}
}
