/*
 * Tracks the mask state: a clip mask with its bounds (pathMap, sessionCollection), an optional
 * soft mask (captionList) and the effective mask built from both (nextOptions, with bounds
 * optionsDisposed). SelectProcess sets or extends the clip, SplitAspect sets the soft mask, and
 * both call UpdateEffectiveMask to rebuild the effective mask. currentUrl remembers whether the
 * last clip call asked to combine, so that consecutive combining calls union their masks rather
 * than intersect them.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TreeNodeStream
    {
        internal BoundingBox optionsDisposed;
        internal IMaskRenderingSurface nextOptions;

        internal IMaskRenderingSurface pathMap;
        internal BoundingBox sessionCollection;

        internal IMaskRenderingSurface captionList;

        internal bool currentUrl;

        internal TreeNodeStream()
        {
        }

        /// <summary>
        /// Copies each field; the mask surfaces are shared with the source, not duplicated.
        /// </summary>
        internal TreeNodeStream(TreeNodeStream other)
        {
            this.optionsDisposed = other.optionsDisposed;
            nextOptions = other.nextOptions;
            pathMap = other.pathMap;
            sessionCollection = other.sessionCollection;
            captionList = other.captionList;
            currentUrl = other.currentUrl;
        }

        /// <summary>
        /// When both this call and the previous one have combine set, the mask is unioned into the
        /// clip. Otherwise the clip bounds are intersected with bounds, e.g. X 0..100 with 50..150
        /// gives 50..100, which has positive width, so mask becomes the clip. With no clip left but
        /// an effective mask present, that mask is cut to the new bounds and the rebuild is
        /// skipped.
        /// </summary>
        internal void SelectProcess(IMaskRenderingSurface mask, BoundingBox bounds, bool combine)
        {
            bool updateMask = true;

            if (currentUrl & combine)
            {
                ExtractStore(mask);
            }
            else
            {
                sessionCollection = BoundingBox.Intersect(sessionCollection, bounds);
                if (sessionCollection.X2 > sessionCollection.X1 && sessionCollection.Y2 > sessionCollection.Y1)
                {
                    this.pathMap = mask;
                }
                else
                {
                    this.pathMap = null;
                }
                if (this.pathMap == null && this.nextOptions != null)
                {
                    this.nextOptions = this.nextOptions.Extract(sessionCollection);
                    this.optionsDisposed = sessionCollection;
                    updateMask = false;
                }
            }

            currentUrl = combine;

            if (updateMask)
            {
                UpdateEffectiveMask();
            }
        }

        internal void SplitAspect(
            IMaskRenderingSurface softMask)
        {
            // A rebuild is needed only if a soft mask was set before or is set now; null replacing
            // null changes nothing.
            bool updateMask = captionList != null || softMask != null;

            captionList = softMask;

            if (updateMask)
            {
                UpdateEffectiveMask();
            }
        }

        /// <summary>
        /// Does nothing without a clip. The bounds are then read from the union result, which must
        /// be a PdfRenderingSurface.
        /// </summary>
        internal void ExtractStore(IMaskRenderingSurface mask)
        {
            if (pathMap != null)
            {
                pathMap = pathMap.Union(pathMap, mask);
                sessionCollection = (pathMap as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds;
            }
        }

        private void UpdateEffectiveMask()
        {
            if (pathMap != null & captionList != null)
            {
                // Both masks exist: they merge only over a region with positive width and height;
                // otherwise the clip mask alone is used.
                BoundingBox intersection = BoundingBox.Intersect(sessionCollection, (captionList as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds);

                if (intersection.Width > 0 && intersection.Height > 0)
                {
                    nextOptions = pathMap.Merge(captionList, intersection);
                }
                else
                {
                    nextOptions = pathMap;
                }
                optionsDisposed = sessionCollection;
            }
            else if (pathMap != null)
            {
                nextOptions = pathMap;
                optionsDisposed = sessionCollection;
            }
            else if (captionList != null)
            {
                // Only a soft mask: it is expanded to the clip bounds.
                optionsDisposed = sessionCollection;
                nextOptions = captionList.Expand(optionsDisposed);
            }
            else
            {
                optionsDisposed = sessionCollection;
                nextOptions = null;
            }
        }
    }
}
