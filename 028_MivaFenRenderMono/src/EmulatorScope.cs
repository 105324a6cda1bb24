using System.Linq;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds the clip and soft-mask state of one drawing scope; the copy constructor shares the
    /// same mask surface references rather than cloning them.
    /// </summary>
    internal class EmulatorScope
    {

        internal BoundingBox namesAvailable;
        internal IMaskRenderingSurface captionCache;
        internal IMaskRenderingSurface namesID;
        internal BoundingBox outputMap;
        internal IMaskRenderingSurface activeKeywords;
        internal bool activeHandler;

        internal EmulatorScope()
        {
        }

        internal EmulatorScope(EmulatorScope source)
        {
            this.namesAvailable = source.namesAvailable;
            this.captionCache = source.captionCache;
            this.namesID = source.namesID;
            this.outputMap = source.outputMap;
            this.activeKeywords = source.activeKeywords;
            this.activeHandler = source.activeHandler;
        }

        internal void RegisterMethod(IMaskRenderingSurface clipMask, BoundingBox clipBounds, bool continueClipping)
        {
            bool rebuild = true;        // rebuild if true

            // Only when the previous clip and this one both ask to continue clipping is the new
            // mask unioned into the current one; any other case starts a fresh clip.
            if ((this.activeHandler & continueClipping) == true)  // continue future clipping
            {
                RebuildTextFile(clipMask);    // rebuild future image
            }
            else
            {
                // new clip

                this.outputMap = BoundingBox.Intersect(outputMap, clipBounds);    // future clip bounds

                // A clip whose intersected bounds have zero or negative width or height keeps no
                // mask, so nothing later is drawn through it.
                if (this.outputMap.X2 > this.outputMap.X1 && this.outputMap.Y2 > this.outputMap.Y1)
                {
                    this.namesID = clipMask; // current mask to clip future rendering
                }
                else
                {
                    this.namesID = null;   // clip is empty
                }

                if (this.namesID == null)
                {
                    // With no clip mask left, the cached combined mask is cropped to the new
                    // bounds instead of rebuilt, and the rebuild step below is skipped.
                    if (this.captionCache != null)
                    {
                        this.captionCache = this.captionCache.Extract(this.outputMap); // extract underlying image
                        this.namesAvailable = this.outputMap;
                        rebuild = false;    // there is no need to rebuild image, because it is immune to any clipping
                    }
                }


            }

            // Stored after the branch above, so the next call compares against this call's flag,
            // not the previous one.
            this.activeHandler = continueClipping;   // sets current active clip path flag

            if (rebuild == true) RebuildMask();    // create new clip

        }

        internal void Delete(IMaskRenderingSurface softMask)
        {
            // A rebuild is needed when a soft mask is set, cleared or replaced; passing null while
            // none is active changes nothing and skips the rebuild.
            bool rebuild = this.activeKeywords != null || softMask != null;     // rebuild if not null clip masks

            this.activeKeywords = softMask;     // sets current active mask flag

            if (rebuild == true) RebuildMask();    // create new clip
        }

        internal void RebuildTextFile(IMaskRenderingSurface clipMask)
        {
            // Does nothing when there is no current clip mask, so a continued clip on an empty
            // clip stays empty.
            if (this.namesID != null)
            {
                this.namesID = namesID.Union(namesID, clipMask); // last intersect & active clip mask
                // The new bounds come from the unioned surface, which must be a
                // PdfRenderingSurface or this cast yields null and the Bounds access throws.
                this.outputMap = (this.namesID as PdfRenderingSurface).Bounds;    // this is new clip bounds
            }
        }

        /// <summary>
        /// Recomputes the combined mask from the clip mask and the soft mask; namesAvailable always
        /// ends up equal to outputMap.
        /// </summary>
        private void RebuildMask()
        {
            if (this.namesID != null && this.activeKeywords != null)   // both there
            {

                // The soft mask must be a PdfRenderingSurface for its Bounds to be read.
                BoundingBox overlap = BoundingBox.Intersect(outputMap, (activeKeywords as PdfRenderingSurface).Bounds);

                // When the clip and soft mask do not overlap, the clip mask is used alone rather
                // than merging over an empty area.
                if (overlap.Width > 0 && overlap.Height > 0)
                {
                    this.captionCache = namesID.Merge(this.activeKeywords, overlap);   // merge masks clip
                }
                else
                {
                    this.captionCache = namesID;
                }

                namesAvailable = this.outputMap;

            }
            else if (this.namesID != null)   // only underlying mask
            {
                this.captionCache = namesID;

                namesAvailable = this.outputMap;
                return;
            }
            else if (this.activeKeywords != null)   // only clip mask
            {
                namesAvailable = this.outputMap;
                // With only a soft mask, it is expanded to the clip bounds so the combined mask
                // covers the same area as the clip.
                this.captionCache = this.activeKeywords.Expand(namesAvailable);
                return;
            }
            else
            {
                namesAvailable = this.outputMap;
                this.captionCache = null;
            }
        }
    }

}
