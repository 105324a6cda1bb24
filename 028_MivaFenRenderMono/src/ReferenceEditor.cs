/*
 * Keeps a pool of up to eight spare mask surfaces. FindDirectory removes and returns the smallest
 * pooled surface that covers the requested size, or null if none does, and ShowDialog puts a
 * surface back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Mono
{
	internal class ReferenceEditor
	{
		private HashSet<IMaskRenderingSurface> availableSurfaces;
		internal ReferenceEditor()
		{
			availableSurfaces = new HashSet<IMaskRenderingSurface>();
		}
		internal IMaskRenderingSurface FindDirectory(int width, int height)
		{
			if (availableSurfaces.Count == 0)
			{
				return null;
			}
			int bestArea = int.MaxValue;
			IMaskRenderingSurface bestSurface = null;
			foreach (IMaskRenderingSurface current in availableSurfaces)
			{
				int surfaceWidth = current.MaskBounds.Width;
				int surfaceHeight = current.MaskBounds.Height;
				// Picks the best fit by area: with 10x10 and 30x30 surfaces pooled and 8x8
				// requested, the 10x10 surface is returned.
				if (surfaceWidth >= width && surfaceHeight >= height && surfaceWidth * surfaceHeight < bestArea)
				{
					bestSurface = current;
					bestArea = surfaceWidth * surfaceHeight;
				}
			}
			if (bestSurface != null)
			{
				availableSurfaces.Remove(bestSurface);
			}
			return bestSurface;
		}
		internal void ShowDialog(IMaskRenderingSurface surface)
		{
			// A surface offered while eight are already pooled is not kept, and a surface already
			// in the set is not added twice.
			if (availableSurfaces.Count < 8)
			{
				availableSurfaces.Add(surface);
			}
		}
	}
}
