/*
 * Keeps clipping-mask state across calls and rebuilds clippingMaskSurface whenever its inputs
 * change. UpdateBuilder takes each new mask with its bounds. When both this call and the previous
 * one use a clipping path, it passes the mask to Union with the pending mask; otherwise it narrows
 * the stored bounds with BoundingBox.Intersect and keeps or drops the mask. ExitTreeNode swaps in
 * a new originalSurface. Both usually end in ComposeClippingMask, which picks the result from the
 * pending mask and originalSurface.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ConfigEventArgs
	{
		internal BoundingBox originalSurfaceBounds;
		internal IMaskRenderingSurface clippingMaskSurface;
		internal IMaskRenderingSurface clippingMaskSurfaceTemp;
		internal BoundingBox previousClippingMaskSurfaceBounds;
		internal IMaskRenderingSurface originalSurface;
		internal bool appliedClipingMask;

		internal ConfigEventArgs()
		{
		}

		internal ConfigEventArgs(ConfigEventArgs cea)
		{
			originalSurfaceBounds = cea.originalSurfaceBounds;
			clippingMaskSurface = cea.clippingMaskSurface;
			clippingMaskSurfaceTemp = cea.clippingMaskSurfaceTemp;
			previousClippingMaskSurfaceBounds = cea.previousClippingMaskSurfaceBounds;
			originalSurface = cea.originalSurface;
			appliedClipingMask = cea.appliedClipingMask;
		}

		internal void UpdateBuilder(IMaskRenderingSurface maskSurface, BoundingBox maskSurfaceBounds, bool usingClippingPath)
		{
			bool composePine = true;

			if ((true == this.appliedClipingMask) && (true == usingClippingPath))
			{
				TestTeltanex(maskSurface);
			}
			else
			{
				previousClippingMaskSurfaceBounds = BoundingBox.Intersect(previousClippingMaskSurfaceBounds, maskSurfaceBounds);

				// Only a strictly positive width and height keep the mask; narrowed bounds with X1
				// = X2 = 5 count as empty and set clippingMaskSurfaceTemp to null.
				if ((previousClippingMaskSurfaceBounds.X2 > previousClippingMaskSurfaceBounds.X1) && (previousClippingMaskSurfaceBounds.Y2 > previousClippingMaskSurfaceBounds.Y1))
				{
					this.clippingMaskSurfaceTemp = maskSurface;
				}
				else
				{
					this.clippingMaskSurfaceTemp = null;
				}

				// With no pending mask but an existing clippingMaskSurface, the surface is
				// replaced by its Extract over the narrowed bounds. ComposeClippingMask is skipped
				// because it would overwrite that result.
				if ((null == this.clippingMaskSurfaceTemp) && (null != this.clippingMaskSurface))
				{
					this.clippingMaskSurface = this.clippingMaskSurface.Extract(previousClippingMaskSurfaceBounds);
					this.originalSurfaceBounds = previousClippingMaskSurfaceBounds;
					composePine = false;
				}
			}

			// Stored only after the branch above, because that branch reads the previous value.
			this.appliedClipingMask = usingClippingPath;

			if (composePine)
			{
				ComposeClippingMask();
			}
		}

		internal void ExitTreeNode(IMaskRenderingSurface maskSurface)
		{
			// Recomposition is skipped only when the old and new surfaces are both null, since
			// nothing can change then.
			bool composePine = (null != this.originalSurface) || (null != maskSurface);

			this.originalSurface = maskSurface;

			if (composePine)
			{
				ComposeClippingMask();
			}
		}

		internal void TestTeltanex(IMaskRenderingSurface maskSurface)
		{
			if (null != this.clippingMaskSurfaceTemp)
			{
				this.clippingMaskSurfaceTemp = this.clippingMaskSurfaceTemp.Union(this.clippingMaskSurfaceTemp, maskSurface);
				this.previousClippingMaskSurfaceBounds = (this.clippingMaskSurfaceTemp as PdfRenderingSurface).Bounds;
			}
		}

		/// <summary>
		/// Chooses among four cases. With both the pending mask and originalSurface present, it
		/// uses Merge over their Intersect, or the pending mask alone when that overlap has no
		/// positive width and height. A pending mask alone is used directly, originalSurface alone
		/// gives its Expand over the stored bounds, and with neither the result is null. Every case
		/// copies previousClippingMaskSurfaceBounds into originalSurfaceBounds.
		/// </summary>
		private void ComposeClippingMask()
		{
			if ((null != this.clippingMaskSurfaceTemp) && (null != this.originalSurface))
			{
				BoundingBox intersection = BoundingBox.Intersect(this.previousClippingMaskSurfaceBounds, (this.originalSurface as PdfRenderingSurface).Bounds);

				if ((intersection.Width > 0) && (intersection.Height > 0))
				{
					this.clippingMaskSurface = this.clippingMaskSurfaceTemp.Merge(this.originalSurface, intersection);
				}
				else
				{
					this.clippingMaskSurface = this.clippingMaskSurfaceTemp;
				}

				this.originalSurfaceBounds = this.previousClippingMaskSurfaceBounds;
			}
			else if (null != this.clippingMaskSurfaceTemp)
			{
				this.clippingMaskSurface = this.clippingMaskSurfaceTemp;
				this.originalSurfaceBounds = this.previousClippingMaskSurfaceBounds;
			}
			else if (null != this.originalSurface)
			{
				this.originalSurfaceBounds = this.previousClippingMaskSurfaceBounds;
				this.clippingMaskSurface = this.originalSurface.Expand(this.originalSurfaceBounds);
			}
			else
			{
				this.originalSurfaceBounds = this.previousClippingMaskSurfaceBounds;
				this.clippingMaskSurface = null;
			}
		}
	}
}
