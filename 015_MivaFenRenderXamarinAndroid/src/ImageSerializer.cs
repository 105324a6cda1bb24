/*
 * Pools up to eight mask rendering surfaces: a caller takes out the smallest that fits a requested
 * size and later hands it back for reuse.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Images;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ImageSerializer 	{
		private HashSet<IMaskRenderingSurface> surfaces;
		internal ImageSerializer () {
			surfaces = new HashSet<IMaskRenderingSurface> ();
		}

		internal IMaskRenderingSurface DetachAction (int minWidth, int minHeight) {
			if (this.surfaces.Count == 0) {
				return null;
			}
			int minDim = int.MaxValue;
			IMaskRenderingSurface minSurface = null;
			foreach (IMaskRenderingSurface surface in this.surfaces) {
				int width = surface.MaskBounds.Width;
				int height = surface.MaskBounds.Height;
				// Smallest fitting area wins: asking for 10x10, a 12x12 (144) beats a 20x10 (200).
				if (width >= minWidth && height >= minHeight && width * height < minDim) {
					minSurface = surface;
					minDim = width * height;
				}
			}
			if (minSurface != null) {
				this.surfaces.Remove (minSurface);
			}
			return minSurface;
		}

		internal void ClearMenu (IMaskRenderingSurface surface) {
			// Once eight are held, returned surfaces are dropped.
			if (this.surfaces.Count < 8) {
				this.surfaces.Add (surface);
			}
		}
	}
}
