/*
 * Keeps a small pool of mask surfaces for reuse and hands back the best fit by size.
 */
namespace MivaFen.Render.Mono {
	using System;
	using System.Collections.Generic;
	using MivaFen.Rendering.RenderingSurfaces;

	internal class TeltanexSettings {
		private HashSet<IMaskRenderingSurface> pool;
		internal TeltanexSettings() {
			this.pool = new HashSet<IMaskRenderingSurface>();
		}

		/// <summary>
		/// Best fit: among surfaces at least width by height, it takes the smallest area and
		/// removes it from the pool. It returns null when none fits, e.g. when the pool holds only
		/// a 10×10 and the request is 20×5.
		/// </summary>
		internal IMaskRenderingSurface OrderToolbar(Int32 width, Int32 height) {
			if (this.pool.Count == 0) {
				return null;
			}
			Int32 smallestArea = Int32.MaxValue;
			IMaskRenderingSurface best = null;
			foreach (IMaskRenderingSurface candidate in this.pool) {
				Int32 candidateWidth = candidate.MaskBounds.Width;
				Int32 candidateHeight = candidate.MaskBounds.Height;
				if (candidateWidth >= width && candidateHeight >= height) {
					if (candidateWidth * candidateHeight < smallestArea) {
						best = candidate;
						smallestArea = candidateWidth * candidateHeight;
					}
				}
			}
			if (best != null) {
				this.pool.Remove(best);
			}
			return best;
		}

		internal void BatchBuildTemplate(IMaskRenderingSurface surface) {
			// Holds at most 8; any further surfaces are dropped.
			if (this.pool.Count >= 8) {
				return;
			}
			this.pool.Add(surface);
		}
	}
}
