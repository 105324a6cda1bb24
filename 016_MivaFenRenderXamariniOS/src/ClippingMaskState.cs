/*
 * Tracks the clip mask, the soft mask and the combined mask that drawing goes through, each with
 * its bounding box. SetClipMask and SetSoftMask store their input and then rebuild the combined
 * mask in UpdateMask. The exception is a clip that leaves no visible area: there the existing mask
 * is cropped directly. The copy constructor copies each field, so the mask surfaces, held as
 * interface references, are shared between the copy and its source.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds the clipping mask, soft mask and resulting effective mask used while rendering.
    /// </summary>
    internal class ClippingMaskState
    {
        internal BoundingBox maskBoundingBox;
        internal IMaskRenderingSurface mask;
        internal IMaskRenderingSurface clipMask;
        internal BoundingBox clipBoundingBox;
        internal IMaskRenderingSurface softMask;
        internal bool isStrokeFillClip;

        internal ClippingMaskState()
        {
        }

        internal ClippingMaskState(ClippingMaskState source)
        {
            this.maskBoundingBox = source.maskBoundingBox;
            this.mask = source.mask;
            this.clipMask = source.clipMask;
            this.clipBoundingBox = source.clipBoundingBox;
            this.softMask = source.softMask;
            this.isStrokeFillClip = source.isStrokeFillClip;
        }

        internal void SetClipMask(IMaskRenderingSurface newClipMask, BoundingBox clipBox, bool isStrokeFill)
        {
            var callUpdateMask = true;
            // When both the previous clip and the new one are stroke/fill clips, the new mask is
            // unioned into the current clip rather than narrowing it.
            if (this.isStrokeFillClip & isStrokeFill)
            {
                this.UnionClipMask(newClipMask);
            }
            else
            {
                // intersect the new clip bounding box with any previous clipping bounding boxes
                this.clipBoundingBox = BoundingBox.Intersect(this.clipBoundingBox, clipBox);

                // A box with no positive width or height, such as X1 = X2 = 10, leaves nothing
                // visible, so the clip mask is dropped.
                if (this.clipBoundingBox.X2 > this.clipBoundingBox.X1 && this.clipBoundingBox.Y2 > this.clipBoundingBox.Y1)
                {
                    this.clipMask = newClipMask;
                }
                else
                {
                    this.clipMask = null;
                }
                // The current mask is cut down to the intersected box, and UpdateMask is skipped
                // because with no clip mask it would replace this mask with the expanded soft mask
                // or null.
                if (this.clipMask == null && this.mask != null)
                {
                    this.mask = this.mask.Extract(this.clipBoundingBox);
                    this.maskBoundingBox = this.clipBoundingBox;
                    callUpdateMask = false;
                }
            }

            // Recorded after the branch so that the next call compares against the kind of this
            // clip.
            this.isStrokeFillClip = isStrokeFill;
            if (callUpdateMask)
            {
                this.UpdateMask();
            }
        }

        internal void SetSoftMask(IMaskRenderingSurface newSoftMask)
        {
            // Going from no soft mask to no soft mask leaves the combined mask untouched.
            var callUpdateMask = this.softMask != null || newSoftMask != null;
            this.softMask = newSoftMask;
            if (callUpdateMask)
            {
                this.UpdateMask();
            }
        }

        internal void UnionClipMask(IMaskRenderingSurface otherMask)
        {
            // With no current clip mask, otherMask is ignored.
            if (this.clipMask != null)
            {
                this.clipMask = this.clipMask.Union(this.clipMask, otherMask);
                this.clipBoundingBox = (this.clipMask as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Order of precedence: clip and soft mask together, then clip alone, then soft mask alone
        /// expanded to the clip box, then no mask; every branch sets maskBoundingBox to the clip
        /// box.
        /// </summary>
        private void UpdateMask()
        {
            if (this.clipMask != null && this.softMask != null)
            {
                var softMaskBoundingBox = (this.softMask as PdfRenderingSurface).Bounds;
                var boundingBox = BoundingBox.Intersect(this.clipBoundingBox, softMaskBoundingBox);
                // If the clip box and the soft mask's bounds do not overlap, the intersection is
                // empty, so the soft mask is left out and the clip mask is used alone.
                if (boundingBox.Width > 0 && boundingBox.Height > 0)
                {
                    this.mask = this.clipMask.Merge(this.softMask, boundingBox);
                }
                else
                {
                    this.mask = this.clipMask;
                }
                this.maskBoundingBox = this.clipBoundingBox;
                return;
            }
            if (this.clipMask != null)
            {
                this.mask = this.clipMask;
                this.maskBoundingBox = this.clipBoundingBox;
                return;
            }
            if (this.softMask != null)
            {
                this.maskBoundingBox = this.clipBoundingBox;
                this.mask = this.softMask.Expand(this.maskBoundingBox);
                return;
            }
            this.maskBoundingBox = this.clipBoundingBox;
            this.mask = null;
        }
    }
}
