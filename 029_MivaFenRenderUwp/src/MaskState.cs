/*
 * Tracks the clip mask and soft mask in force and keeps one combined mask, with its bounds, in
 * step with them. SetClipMask and SetSoftMask store their surface and then rebuild the combined
 * mask through UpdateMask, while UnionClipMask widens the clip when clips are appended one after
 * another.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class MaskState
    {
        internal BoundingBox maskBounds;
        internal IMaskRenderingSurface mask;
        internal IMaskRenderingSurface clipMask;
        internal BoundingBox clipBounds;
        internal IMaskRenderingSurface softMask;
        internal bool appendClip;



        internal MaskState()
        {
        }



        /// <summary>
        /// Copies each field, so the new state shares the same surfaces as source.
        /// </summary>
        internal MaskState(MaskState source)
        {
            this.maskBounds = source.maskBounds;
            mask = source.mask;
            clipMask = source.clipMask;
            clipBounds = source.clipBounds;
            softMask = source.softMask;
            appendClip = source.appendClip;
        }



        internal void SetClipMask(IMaskRenderingSurface surface, BoundingBox bounds, bool append)
        {
            bool update = true;

            // Only a second append in a row unions into the existing clip; every other case
            // narrows the clip bounds to their intersection with the new bounds.
            if (appendClip & append)
            {
                UnionClipMask(surface);
            }
            else
            {
                clipBounds = BoundingBox.Intersect(clipBounds, bounds);

                if (clipBounds.X2 > clipBounds.X1 && clipBounds.Y2 > clipBounds.Y1)
                {
                    this.clipMask = surface;
                }
                else
                {
                    this.clipMask = null;
                }

                // When no clip survives, the current combined mask is cropped to the new bounds
                // and UpdateMask is skipped, so the soft mask is not combined in again here.
                if (this.clipMask == null && this.mask != null)
                {
                    this.mask = this.mask.Extract(clipBounds);
                    this.maskBounds = clipBounds;
                    update = false;
                }
            }

            // Lets the next call tell whether it continues an appended clip.
            appendClip = append;

            if (update)
            {
                UpdateMask();
            }
        }



        internal void SetSoftMask(IMaskRenderingSurface surface)
        {
            // Skips the rebuild only when both the old and new soft mask are null.
            bool update = softMask != null || surface != null;

            softMask = surface;

            if (update)
            {
                UpdateMask();
            }
        }



        internal void UnionClipMask(IMaskRenderingSurface surface)
        {
            // With no clip yet, the surface is ignored and the clip bounds stay unchanged.
            if (clipMask != null)
            {
                clipMask = clipMask.Union(clipMask, surface);
                clipBounds = (clipMask as PdfRenderingSurface).Bounds;
            }
        }



        /// <summary>
        /// The combined bounds always end equal to clipBounds; clip and soft masks are merged only
        /// where they overlap with positive size.
        /// </summary>
        private void UpdateMask()
        {
            if (clipMask != null && softMask != null)
            {
                BoundingBox intersection = BoundingBox.Intersect(clipBounds, (softMask as PdfRenderingSurface).Bounds);

                if (intersection.Width > 0 && intersection.Height > 0)
                {
                    mask = clipMask.Merge(softMask, intersection);
                }
                else
                {
                    mask = clipMask;
                }

                maskBounds = clipBounds;
            }
            else if (clipMask != null)
            {
                mask = clipMask;
                maskBounds = clipBounds;
            }
            else if (softMask != null)
            {
                maskBounds = clipBounds;
                mask = softMask.Expand(maskBounds);
            }
            else
            {
                maskBounds = clipBounds;
                mask = null;
            }
        }
    }
}
