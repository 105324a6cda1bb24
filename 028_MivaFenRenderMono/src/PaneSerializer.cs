/*
 * Keeps a small pool of mask rendering surfaces for reuse. CheckCondition takes out the
 * best-fitting surface for a requested size, and UncheckPackage puts one back, with the pool
 * capped at eight.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class PaneSerializer
	{
		/// <summary>
		/// Surfaces waiting for reuse; adding one that is already present changes nothing.
		/// </summary>
		private HashSet<IMaskRenderingSurface> namesToken;

		internal PaneSerializer()
		{
			namesToken = new HashSet<IMaskRenderingSurface>();
		}

		/// <summary>
		/// Picks the smallest-area surface whose MaskBounds are at least namesToken wide and
		/// idDisposed high, or returns null. Example: a 50×50 request among 40×80, 64×64 and
		/// 100×100 picks 64×64. On equal areas the first one met is kept, because the test is
		/// strictly less.
		/// </summary>
		internal IMaskRenderingSurface CheckCondition(int namesToken, int idDisposed)
		{
			var count = this.namesToken.Count;
			if (count == 0)
			{
				return null;
			}

			IMaskRenderingSurface mScreen = null;
			int mArea = int.MaxValue;
			int width, height;
			foreach (var surface in this.namesToken)
			{
#pragma warning disable RECS0029 // Warns when a stand-alone expression statement has no side-effects
				width = surface.MaskBounds.Width;
				height = surface.MaskBounds.Height;
				if (width >= namesToken && height >= idDisposed && width * height < mArea)
				{
					mScreen = surface;
					mArea = (width * height);
				}
#pragma warning restore RECS0029 // Warns when a stand-alone expression statement has no side-effects
			}

			if (mScreen != null)
			{
				// Removing it means a later request cannot receive the same surface until it is
				// returned.
				this.namesToken.Remove(mScreen);
			}

			return mScreen;
		}

		internal void UncheckPackage(IMaskRenderingSurface namesToken)
		{
			// Once eight surfaces are pooled, a returned surface is not kept.
			if (this.namesToken.Count < 8)
			{
				bool success;
#pragma warning disable RECS0029 // Warns when a stand-alone expression statement has no side-effects
				success = this.namesToken.Add(namesToken);
#pragma warning restore RECS0029 // Warns when a stand-alone expression statement has no side-effects
			}
		}
	}
}
