/*
 * Keeps a clip mask and a soft mask, each with bounds, and combines them into an effective mask
 * and effective bounds. SetClipMask and SetSoftMask each change one input and then usually rebuild
 * the effective pair through UpdateEffectiveMask. The copy constructor copies the mask references,
 * so a copy shares its mask surfaces with the original. clipAccumulating records whether the last
 * clip call accumulated, so the next accumulating call unions into the current clip instead of
 * intersecting bounds.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono;




internal class MaskState
{
    internal BoundingBox effectiveBounds;

    internal IMaskRenderingSurface effectiveMask;

    internal IMaskRenderingSurface clipMask;

    internal BoundingBox clipBounds;

    internal IMaskRenderingSurface softMask;

    internal bool clipAccumulating;

    internal MaskState()
    {
    }

    internal MaskState(MaskState other)
    {
        effectiveBounds = other.effectiveBounds;
        effectiveMask = other.effectiveMask;
        clipMask = other.clipMask;
        clipBounds = other.clipBounds;
        softMask = other.softMask;
        clipAccumulating = other.clipAccumulating;
    }

    internal void SetClipMask(IMaskRenderingSurface mask, BoundingBox bounds, bool accumulate)
    {
        bool updateEffective = true;
        // Only the second of two consecutive accumulating calls unions; the first accumulating
        // call intersects bounds like a plain clip.
        if (clipAccumulating && accumulate)
        {
            UnionClipMask(mask);
        }
        else
        {
            clipBounds = BoundingBox.Intersect(clipBounds, bounds);
            // An empty or inverted intersection drops the clip mask.
            if (clipBounds.X2 > clipBounds.X1 && clipBounds.Y2 > clipBounds.Y1)
            {
                clipMask = mask;
            }
            else
            {
                clipMask = null;
            }
            // With no clip left, the current effective mask is cut to the clip bounds and the
            // rebuild is skipped.
            if (clipMask == null && effectiveMask != null)
            {
                effectiveMask = effectiveMask.Extract(clipBounds);
                effectiveBounds = clipBounds;
                updateEffective = false;
            }
        }
        clipAccumulating = accumulate;
        if (updateEffective)
        {
            UpdateEffectiveMask();
        }
    }

    internal void SetSoftMask(IMaskRenderingSurface mask)
    {
        // Clearing a soft mask that was never set triggers no rebuild.
        bool updateEffective = softMask != null || mask != null;
        softMask = mask;
        if (updateEffective)
        {
            UpdateEffectiveMask();
        }
    }

    internal void UnionClipMask(IMaskRenderingSurface mask)
    {
        // Without a clip mask, union does nothing; otherwise the bounds come from the unioned
        // surface.
        if (clipMask != null)
        {
            clipMask = clipMask.Union(clipMask, mask);
            clipBounds = (clipMask as PdfRenderingSurface).Bounds;
        }
    }

    private void UpdateEffectiveMask()
    {
        if (clipMask != null)
        {
            if (softMask != null)
            {
                BoundingBox overlap = BoundingBox.Intersect(clipBounds, (softMask as PdfRenderingSurface).Bounds);
                // When the two masks do not overlap, the soft mask is ignored.
                if (overlap.Width > 0 && overlap.Height > 0)
                {
                    effectiveMask = clipMask.Merge(softMask, overlap);
                }
                else
                {
                    effectiveMask = clipMask;
                }
                effectiveBounds = clipBounds;
                return;
            }
        }
        if (clipMask != null)
        {
            effectiveMask = clipMask;
            effectiveBounds = clipBounds;
        }
        else if (softMask != null)
        {
            // A soft mask on its own is expanded to fill the clip bounds.
            effectiveBounds = clipBounds;
            effectiveMask = softMask.Expand(effectiveBounds);
        }
        else
        {
            effectiveBounds = clipBounds;
            effectiveMask = null;
        }
    }
}
