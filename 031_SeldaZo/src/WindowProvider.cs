/*
 * Keeps a pool of at most eight mask surfaces for reuse. DeployPartition adds a surface while the
 * pool holds fewer than eight and drops it otherwise. RebuildConfig removes and returns the
 * smallest-area surface at least as wide and as tall as requested, or null when none fits.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class WindowProvider
	{
		private const int MAX_CACHED_MASKS = 8;

		
		// List of recycled MaskRenderingSurface's
		private HashSet<IMaskRenderingSurface> recycledSurfaces;

		
		internal WindowProvider()
		{
			recycledSurfaces = new HashSet<IMaskRenderingSurface>();
		}

		
		internal IMaskRenderingSurface RebuildConfig(int softMaskWidth, int softMaskHeight)
		{
			if (recycledSurfaces.Count == 0)
				return null;

			int minArea = Int32.MaxValue;
			IMaskRenderingSurface best = null;
			int tmpW, tmpH;

			// Find the best match in area
			foreach (IMaskRenderingSurface candidate in recycledSurfaces)
			{
				tmpW = candidate.MaskBounds.Width;
				tmpH = candidate.MaskBounds.Height;

				// May not be big enough
				if (tmpW < softMaskWidth)
					continue;

				if (tmpH < softMaskHeight)
					continue;

				// Only a strictly smaller area replaces best, so among equal areas the first one
				// met in set order wins.
				int curTmpL = tmpW * tmpH;
				if (curTmpL < minArea)
				{
					best = candidate;
					minArea = curTmpL;
				}
			}

			// The chosen surface leaves the pool so it cannot be handed out twice.
			if (best != null)
				this.recycledSurfaces.Remove(best);

			return best;
		}

		
		internal void DeployPartition(IMaskRenderingSurface expiredMask)
		{
			// Adding a surface already in the set leaves the count unchanged.
			if (this.recycledSurfaces.Count < MAX_CACHED_MASKS)
				this.recycledSurfaces.Add(expiredMask);
		}
	}
}
