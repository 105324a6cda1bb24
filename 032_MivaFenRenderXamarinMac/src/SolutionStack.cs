/*
 * Tracks the masking state used while drawing: a clip mask with its bounds, an optional soft mask,
 * and the combined mask with the bounds that drawing uses. SaveDrive narrows or accumulates the
 * clip, and SaveAddin sets the soft mask. Both then rebuild the combined mask through
 * SearchRegistry, except when an empty clip crops the existing mask instead. The copy constructor
 * copies references, so a copy shares the same surfaces as its source.
 */
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class SolutionStack
    {
        internal BoundingBox maskBounds;

        internal IMaskRenderingSurface mask;

        internal IMaskRenderingSurface clipMask;

        internal BoundingBox clipBounds;

        internal IMaskRenderingSurface softMask;

        internal bool accumulateClip;

        internal SolutionStack()
        {
        }

        internal SolutionStack(SolutionStack other)
        {
            this.maskBounds = other.maskBounds;
            this.mask = other.mask;
            this.clipMask = other.clipMask;
            this.clipBounds = other.clipBounds;
            this.softMask = other.softMask;
            this.accumulateClip = other.accumulateClip;
        }

        /// <summary>
        /// When both the previous call and this one set clipAccumulatedMask, the surface is unioned
        /// into the clip mask instead of narrowing the bounds.
        /// </summary>
        internal void SaveDrive(IMaskRenderingSurface surface, BoundingBox bounds,
                                bool clipAccumulatedMask)
        {
            bool refreshSourceNotification = true;
            if (this.accumulateClip &&
                clipAccumulatedMask)
            {
                this.RegisterNetwork(surface);
            }
            else
            {
                // Otherwise the clip bounds shrink to the intersection. An empty result leaves no
                // clip mask.
                this.clipBounds = BoundingBox.Intersect(this.clipBounds, bounds);
                if (this.clipBounds.X2 > this.clipBounds.X1 &&
                    this.clipBounds.Y2 > this.clipBounds.Y1)
                {
                    this.clipMask = surface;
                }
                else
                {
                    this.clipMask = null;
                }
                // With no clip mask but an existing mask, that mask is cropped to the new bounds
                // and the rebuild is skipped, so the cropped mask is kept.
                if (this.clipMask == null &&
                    this.mask != null)
                {
                    this.mask = this.mask.Extract(this.clipBounds);
                    this.maskBounds = this.clipBounds;
                    refreshSourceNotification = false;
                }
            }
            // The flag is remembered so the next call can decide whether to accumulate.
            this.accumulateClip = clipAccumulatedMask;
            if (refreshSourceNotification)
            {
                this.SearchRegistry();
            }
        }

        internal void SaveAddin(IMaskRenderingSurface surface)
        {
            // The mask is rebuilt only when a soft mask is added, removed or replaced. Setting
            // null over null changes nothing.
            bool refreshSourceNotification = this.softMask != null || surface != null;
            this.softMask = surface;
            if (refreshSourceNotification)
            {
                this.SearchRegistry();
            }
        }

        /// <summary>
        /// Does nothing when there is no clip mask. The bounds are taken from the union result.
        /// </summary>
        internal void RegisterNetwork(IMaskRenderingSurface surface)
        {
            if (this.clipMask != null)
            {
                this.clipMask = this.clipMask.Union(this.clipMask, surface);
                this.clipBounds = (this.clipMask as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Order of cases: clip and soft masks merged over their overlap, or the clip alone if they
        /// do not overlap; then the clip alone; then the soft mask expanded to the clip bounds;
        /// otherwise no mask. maskBounds always ends equal to clipBounds.
        /// </summary>
        private void SearchRegistry()
        {
            if (this.clipMask != null && this.softMask != null)
            {
                BoundingBox overlap = BoundingBox.Intersect(this.clipBounds,
                                                            (this.softMask as PdfRenderingSurface).Bounds);
                if (overlap.Width > 0 &&
                    overlap.Height > 0)
                {
                    this.mask = this.clipMask.Merge(this.softMask, overlap);
                }
                else
                {
                    this.mask = this.clipMask;
                }
                this.maskBounds = this.clipBounds;
                return;
            }
            if (this.clipMask != null)
            {
                this.mask = this.clipMask;
                this.maskBounds = this.clipBounds;
                return;
            }
            if (this.softMask != null)
            {
                this.maskBounds = this.clipBounds;
                this.mask = this.softMask.Expand(this.maskBounds);
                return;
            }
            this.maskBounds = this.clipBounds;
            this.mask = null;
        }
    }
}
