/*
 * Tracks the masking state for drawing: a clip surface with its bounds, an optional soft mask, and
 * the effective mask built from them. SetClip and SetSoftMask change those inputs, then rebuild
 * effectiveMask and maskBounds through UpdateMask. Consecutive union clips grow the clip by
 * merging surfaces, while any other clip narrows the bounds by intersection.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class SelectionContext
    {
        internal BoundingBox maskBounds;

        internal IMaskRenderingSurface effectiveMask;

        internal IMaskRenderingSurface clipMask;

        internal BoundingBox clipBounds;

        internal IMaskRenderingSurface softMask;

        internal bool isUnion;

        internal SelectionContext()
        {
        }

        /// <summary>
        /// Copies every field, so both contexts refer to the same surface objects; a later call on
        /// one replaces its own fields without touching the other.
        /// </summary>
        internal SelectionContext(SelectionContext source)
        {
            this.maskBounds = source.maskBounds;
            this.effectiveMask = source.effectiveMask;
            this.clipMask = source.clipMask;
            this.clipBounds = source.clipBounds;
            this.softMask = source.softMask;
            this.isUnion = source.isUnion;
        }

        internal void SetClip(IMaskRenderingSurface clipSurface, BoundingBox bounds, bool union)
        {
            bool flag = true;
            // Surfaces are merged only when both the stored clip and the new one are unions.
            // Otherwise the bounds are intersected: 0..10 with 5..15 on each axis gives 5..10,
            // which has positive extent, so the surface is kept.
            if (this.isUnion & union)
            {
                UnionClip(clipSurface);
            }
            else
            {
                clipBounds = BoundingBox.Intersect(clipBounds, bounds);
                if (clipBounds.X2 > clipBounds.X1 && clipBounds.Y2 > clipBounds.Y1)
                {
                    this.clipMask = clipSurface;
                }
                else
                {
                    this.clipMask = null;
                }

                // With no usable clip, the existing effective mask is cropped to the new bounds
                // instead of rebuilt, so UpdateMask is skipped.
                if (this.clipMask == null && this.effectiveMask != null)
                {
                    this.effectiveMask = this.effectiveMask.Extract(clipBounds);
                    this.maskBounds = clipBounds;
                    flag = false;
                }
            }

            this.isUnion = union;
            if (flag)
            {
                UpdateMask();
            }
        }

        internal void SetSoftMask(IMaskRenderingSurface mask)
        {
            // Recomputes only when a soft mask is set, replaced or removed; null to null changes
            // nothing.
            bool flag = softMask != null || mask != null;
            softMask = mask;
            if (flag)
            {
                UpdateMask();
            }
        }

        internal void UnionClip(IMaskRenderingSurface clipSurface)
        {
            if (clipMask != null)
            {
                clipMask = clipMask.Union(clipMask, clipSurface);
                // The new bounds come from the merged surface itself. With no clip mask, this
                // method does nothing.
                clipBounds = ((PdfRenderingSurface) clipMask).Bounds;
            }
        }

        private void UpdateMask()
        {
            if (clipMask != null)
            {
                if (softMask != null)
                {
                    BoundingBox intersection = BoundingBox.Intersect(clipBounds, ((PdfRenderingSurface) softMask).Bounds);
                    // If the overlap is empty, the clip alone becomes the effective mask.
                    if (intersection.Width > 0 && intersection.Height > 0)
                    {
                        this.effectiveMask = clipMask.Merge(softMask, intersection);
                    }
                    else
                    {
                        this.effectiveMask = clipMask;
                    }

                    maskBounds = clipBounds;
                    return;
                }
            }

            if (clipMask != null)
            {
                this.effectiveMask = clipMask;
                maskBounds = clipBounds;
            }
            else if (softMask != null)
            {
                // A soft mask with no clip is expanded to the current clip bounds.
                maskBounds = clipBounds;
                this.effectiveMask = softMask.Expand(maskBounds);
            }
            else
            {
                maskBounds = clipBounds;
                this.effectiveMask = null;
            }
        }
    }
}
