using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds the clipping and soft-mask state for one drawing context; the combined mask lives in
    /// mask with its bounds in maskBounds.
    /// </summary>
    class ClipMaskState
    {
        internal BoundingBox maskBounds;

        internal IMaskRenderingSurface mask;

        internal IMaskRenderingSurface clipMask;

        internal BoundingBox clipBounds;

        internal IMaskRenderingSurface softMask;

        internal bool accumulateClip;

        internal ClipMaskState()
        {
        }

        // Copy constructor.
        internal ClipMaskState(ClipMaskState other)
        {
            // Copies references only, so the copy shares the same mask surfaces with the source.
            this.maskBounds = other.maskBounds;
            this.mask = other.mask;
            this.clipMask = other.clipMask;
            this.clipBounds = other.clipBounds;
            this.softMask = other.softMask;
            this.accumulateClip = other.accumulateClip;
        }

        internal void SetClip(IMaskRenderingSurface surface, BoundingBox bounds, bool accumulate)
        {
            bool needsUpdate = true;
            // When both the previous and the new clip carry this flag, the new mask is unioned
            // into the current one instead of narrowing the bounds.
            if (this.accumulateClip && accumulate)
            {
                UnionClip(surface);
            }
            else
            {
                // Clip bounds only ever shrink on this path; an empty intersection drops the clip
                // mask below.
                this.clipBounds = BoundingBox.Intersect(this.clipBounds, bounds);
                // A zero or negative width or height counts as empty, e.g. X1 = 10 and X2 = 10
                // gives no mask.
                if ((this.clipBounds.X2 > this.clipBounds.X1) && (this.clipBounds.Y2 > this.clipBounds.Y1))
                {
                    this.clipMask = surface;
                }
                else
                {
                    this.clipMask = null;
                }

                // With no clip mask left, the existing combined mask is cut down to the new bounds
                // directly, which makes a full rebuild unnecessary.
                if ((this.clipMask == null) && (this.mask != null))
                {
                    this.mask = this.mask.Extract(this.clipBounds);
                    this.maskBounds = this.clipBounds;
                    needsUpdate = false;
                }
            }

            // Recorded after the branch so the next call compares against this call's flag, not
            // the one before it.
            this.accumulateClip = accumulate;
            if (needsUpdate)
            {
                UpdateMask();
            }
        }

        /// <summary>
        /// Sets the soft mask; a rebuild runs only if a soft mask was present before or is being
        /// set, so clearing an absent mask costs nothing.
        /// </summary>
        internal void SetSoftMask(IMaskRenderingSurface surface)
        {
            bool needsUpdate = (this.softMask != null) || (surface != null);
            this.softMask = surface;
            if (needsUpdate)
            {
                UpdateMask();
            }
        }

        /// <summary>
        /// Does nothing without a current clip mask, since there is nothing to union into.
        /// </summary>
        internal void UnionClip(IMaskRenderingSurface surface)
        {
            if (this.clipMask != null)
            {
                this.clipMask = this.clipMask.Union(this.clipMask, surface);
                // The bounds follow the unioned surface, so they can grow here, unlike in the
                // intersect path.
                this.clipBounds = (this.clipMask as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Rebuilds the combined mask from the clip mask and the soft mask; every path sets
        /// maskBounds to clipBounds.
        /// </summary>
        private void UpdateMask()
        {
            if (this.clipMask != null)
            {
                if (this.softMask != null)
                {
                    BoundingBox boundingBox = BoundingBox.Intersect(this.clipBounds, (this.softMask as PdfRenderingSurface).Bounds);
                    // The merge runs only when the clip and soft-mask bounds overlap; otherwise
                    // the clip mask alone is used.
                    if ((boundingBox.Width > 0) && (boundingBox.Height > 0))
                    {
                        this.mask = this.clipMask.Merge(this.softMask, boundingBox);
                    }
                    else
                    {
                        this.mask = this.clipMask;
                    }

                    this.maskBounds = this.clipBounds;
                    return;
                }
            }

            if (this.clipMask != null)
            {
                this.mask = this.clipMask;
                this.maskBounds = this.clipBounds;
            }
            else if (this.softMask != null)
            {
                this.maskBounds = this.clipBounds;
                // With only a soft mask, it is expanded to the clip bounds so the combined mask
                // always covers those bounds.
                this.mask = this.softMask.Expand(this.maskBounds);
            }
            else
            {
                this.maskBounds = this.clipBounds;
                this.mask = null;
            }
        }
    }
}
