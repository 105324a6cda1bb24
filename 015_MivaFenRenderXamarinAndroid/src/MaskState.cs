/*
 * Keeps a clip mask and a soft mask, with their bounds, and combines them into the effective mask
 * and bounds. SetClipMask and SetSoftMask change one input, then UpdateEffectiveMask rebuilds the
 * effective pair from both. A new clip is intersected with the current clip bounds unless a union
 * is pending.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MaskState
    {
        internal MaskState()
        {

        }

        /// <summary>
        /// Copies references only, so the copy shares its mask surfaces with the source.
        /// </summary>
        internal MaskState(MaskState source)
        {
            effectiveBounds = source.effectiveBounds;
            effectiveMask = source.effectiveMask;
            clipMask = source.clipMask;
            clipBounds = source.clipBounds;
            softMask = source.softMask;
            unionPending = source.unionPending;
        }

        internal void SetClipMask(IMaskRenderingSurface mask, BoundingBox bounds, bool union)
        {
            bool update = true;
            // Union happens only when both the previous call and this one pass union=true. Any
            // other case intersects the bounds.
            if (unionPending & union)
            {
                UnionClipMask(mask);
            }
            else
            {
                clipBounds = BoundingBox.Intersect(clipBounds, bounds);
                // An empty intersection drops the clip mask, for example X1=10 and X2=10.
                if (clipBounds.X2 > clipBounds.X1 && clipBounds.Y2 > clipBounds.Y1)
                {
                    clipMask = mask;
                }
                else
                {
                    clipMask = null;
                }
                // With no clip left, the current effective mask is cut to the new bounds and is
                // not rebuilt.
                if (clipMask == null && effectiveMask != null)
                {
                    effectiveMask = effectiveMask.Extract(clipBounds);
                    effectiveBounds = clipBounds;
                    update = false;
                }
            }
            // Stored so that the next call can tell whether a union is pending.
            unionPending = union;
            if (update)
            {
                UpdateEffectiveMask();
            }
        }

        internal void SetSoftMask(IMaskRenderingSurface mask)
        {
            // Nothing is rebuilt when both the old and the new soft mask are null.
            bool update = softMask != null || mask != null;
            softMask = mask;
            if (update)
            {
                UpdateEffectiveMask();
            }
        }

        internal void UnionClipMask(IMaskRenderingSurface mask)
        {
            // With no clip mask, a union has no effect.
            if (clipMask != null)
            {
                clipMask = clipMask.Union(clipMask, mask);
                clipBounds = (clipMask as PdfRenderingSurface).Bounds;
            }
        }

        private void UpdateEffectiveMask()
        {
            if (clipMask != null && softMask != null)
            {
                BoundingBox overlap = BoundingBox.Intersect(clipBounds, (softMask as PdfRenderingSurface).Bounds);
                // The two masks are merged only over an overlap of positive area. Otherwise the
                // clip mask is used alone.
                if (overlap.Width > 0 && overlap.Height > 0)
                {
                    effectiveMask = clipMask.Merge(softMask, overlap);
                }
                else
                {
                    effectiveMask = clipMask;
                }
                effectiveBounds = clipBounds;
            }
            else if (clipMask != null)
            {
                effectiveMask = clipMask;
                effectiveBounds = clipBounds;
            }
            else if (softMask != null)
            {
                // A soft mask on its own is expanded to the clip bounds.
                effectiveBounds = clipBounds;
                effectiveMask = softMask.Expand(effectiveBounds);
            }
            else
            {
                effectiveBounds = clipBounds;
                effectiveMask = null;
            }
        }

        internal BoundingBox effectiveBounds;
        internal IMaskRenderingSurface effectiveMask;
        internal IMaskRenderingSurface clipMask;
        internal BoundingBox clipBounds;
        internal IMaskRenderingSurface softMask;
        internal bool unionPending;
    }
}
