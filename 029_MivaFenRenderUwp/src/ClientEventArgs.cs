/*
 * Keeps a pool of at most eight mask surfaces: EnableClient puts one back, and UnregisterClient
 * takes out the smallest one that fits a requested size.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class ClientEventArgs
	{
		private System.Collections.Generic.HashSet<IMaskRenderingSurface> surfaces;

		internal ClientEventArgs()
		{
			surfaces = new System.Collections.Generic.HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface UnregisterClient(int minWidth, int minHeight)
		{
			if (this.surfaces.Count == 0) {
				return null;
			}
			var smallestArea = int.MaxValue;
			IMaskRenderingSurface bestSurface = null;
			foreach (var surface in this.surfaces) {
				var width = surface.MaskBounds.Width;
				var height = surface.MaskBounds.Height;
				// The strict less-than means that among equal-area fits, whichever the set yields
				// first wins.
				if (width >= minWidth && height >= minHeight && (width * height) < smallestArea) {
					bestSurface = surface;
					smallestArea = width * height;
				}
			}
			if (bestSurface != null) {
				this.surfaces.Remove(bestSurface);
			}
			return bestSurface;
		}

		internal void EnableClient(IMaskRenderingSurface surface)
		{
			// Once eight are held, further surfaces are dropped; adding one already held changes
			// nothing.
			if (this.surfaces.Count < 8) {
				this.surfaces.Add(surface);
			}
		}
	}
}
