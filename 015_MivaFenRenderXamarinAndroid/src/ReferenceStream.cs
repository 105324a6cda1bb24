/*
 * Keeps a clip mask with its bounds and an optional soft mask, and derives from them an effective
 * mask and bounds. SetClipMask and SetSoftMask change those inputs and then rebuild the result
 * through UpdateEffectiveMask. The one exception is an empty clip, where the existing effective
 * mask is cropped instead of rebuilt. The copy constructor copies the mask references, so a copy
 * shares its surfaces with the source.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds the clipping mask and soft mask state and the effective mask built from them.
	/// </summary>
    internal class ReferenceStream
    {
        internal BoundingBox effectiveBounds;
        internal IMaskRenderingSurface effectiveMask;
        internal IMaskRenderingSurface clipMask;
        internal BoundingBox clipBounds;
        internal IMaskRenderingSurface softMask;
        internal bool unionMode;

        internal ReferenceStream()
        {
        }

        internal ReferenceStream(ReferenceStream source)
        {
            this.effectiveBounds = source.effectiveBounds;
            this.effectiveMask = source.effectiveMask;
            this.clipMask = source.clipMask;
            this.clipBounds = source.clipBounds;
            this.softMask = source.softMask;
            this.unionMode = source.unionMode;
        }

        internal void SetClipMask(IMaskRenderingSurface mask, BoundingBox bounds, bool union)
        {
            bool needsUpdate = true;

			// Union happens only when both the previous call and this one asked for it; otherwise
			// the new bounds are intersected with the current clip.
			if (this.unionMode && union)
			{
				this.UnionClipMask(mask);
			}
			else
			{
				this.clipBounds = BoundingBox.Intersect(this.clipBounds, bounds);

				// An intersection without positive width and height drops the clip mask entirely.
				if (this.clipBounds.X2 > this.clipBounds.X1 && this.clipBounds.Y2 > this.clipBounds.Y1)
				{
					this.clipMask = mask;
				}
				else
				{
					this.clipMask = null;
				}

				// Cropping the existing effective mask here and skipping the rebuild keeps its
				// content, which UpdateEffectiveMask would replace with the expanded soft mask or
				// null.
				if (this.clipMask == null && this.effectiveMask != null)
				{
					this.effectiveMask = this.effectiveMask.Extract(this.clipBounds);
					this.effectiveBounds = this.clipBounds;
					needsUpdate = false;
				}
			}

            // Stored so the next call can decide whether to union.
            this.unionMode = union;

			if (needsUpdate)
			{
				this.UpdateEffectiveMask();
			}
        }

        internal void SetSoftMask(IMaskRenderingSurface mask)
        {
			// A rebuild is skipped only when the soft mask was null before and is still null.
			bool changed = this.softMask != null || mask != null;
            this.softMask = mask;

			if (changed)
			{
				this.UpdateEffectiveMask();
			}
        }

        internal void UnionClipMask(IMaskRenderingSurface mask)
        {
            // With no clip mask, a union changes nothing, bounds included.
            if (this.clipMask != null)
            {
				this.clipMask = this.clipMask.Union(this.clipMask, mask);
                this.clipBounds = ((PdfRenderingSurface)this.clipMask).Bounds;
            }
        }

        private void UpdateEffectiveMask()
        {
            if (this.clipMask != null && this.softMask != null)
            {
                BoundingBox intersection = BoundingBox.Intersect(this.clipBounds, ((PdfRenderingSurface)this.softMask).Bounds);

				if (intersection.Width > 0 && intersection.Height > 0)
				{
					this.effectiveMask = this.clipMask.Merge(this.softMask, intersection);
				}
				else
				{
					// The soft mask is ignored when it does not overlap the clip bounds.
					this.effectiveMask = this.clipMask;
				}

				this.effectiveBounds = this.clipBounds;
            }
            else if (this.clipMask != null)
            {
                this.effectiveMask = this.clipMask;
                this.effectiveBounds = this.clipBounds;
            }
            else if (this.softMask != null)
            {
				this.effectiveBounds = this.clipBounds;
                this.effectiveMask = this.softMask.Expand(this.effectiveBounds);
            }
            else
            {
                this.effectiveBounds = this.clipBounds;
                this.effectiveMask = null;
            }
        }
    }
}
