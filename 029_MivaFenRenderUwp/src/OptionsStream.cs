/*
 * Tracks the masking state for rendering: a clip mask with its bounds, an optional soft mask, and
 * a derived mask with its bounds that combines the two. FormatAssembly applies a new clip, either
 * unioning it into the current clip or narrowing the bounds with it, and IncreaseServer replaces
 * the soft mask. Both then rebuild the derived mask through ShowBuilder, unless nothing changed.
 * The copy constructor copies every field, so the copy and its source hold the same surface
 * references.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Uwp
{
    internal class OptionsStream
    {
        internal BoundingBox lineSet;
        internal IMaskRenderingSurface colorInitialized;
        internal IMaskRenderingSurface cancelInitialized;
        internal BoundingBox generatorAvailable;
        internal IMaskRenderingSurface firstNames;
        internal bool categoryID;
        internal OptionsStream() { }
        internal OptionsStream(OptionsStream source)
        {
            this.lineSet = source.lineSet;
            this.colorInitialized = source.colorInitialized;
            this.cancelInitialized = source.cancelInitialized;
            this.generatorAvailable = source.generatorAvailable;
            this.firstNames = source.firstNames;
            this.categoryID = source.categoryID;
        }
        internal void FormatAssembly(IMaskRenderingSurface clipMask, BoundingBox clipBounds, bool accumulate)
        {
            bool updateMask = true;
            // The clip is unioned only when the previous call and this call both ask to
            // accumulate. Otherwise the bounds are intersected.
            if (this.categoryID & accumulate)
            {
                FindMenu(clipMask);
            }
            else
            {
                this.generatorAvailable = BoundingBox.Intersect(this.generatorAvailable, clipBounds);
                // For example, bounds (0,0,100,100) meeting a clip of (50,50,150,150) give
                // (50,50,100,100), which has positive area, so the new clip is kept. Disjoint
                // bounds give no area, so the clip becomes null.
                if (this.generatorAvailable.X2 > this.generatorAvailable.X1 && this.generatorAvailable.Y2 > this.generatorAvailable.Y1) { this.cancelInitialized = clipMask; }
                else { this.cancelInitialized = null; }
                // When the clip is gone but a derived mask remains, that mask is cropped to the
                // new bounds instead of being rebuilt.
                if (this.cancelInitialized == null && this.colorInitialized != null)
                {
                    this.colorInitialized = this.colorInitialized.Extract(this.generatorAvailable);
                    this.lineSet = this.generatorAvailable;
                    updateMask = false;
                }
            }
            this.categoryID = accumulate;
            if (updateMask) { ShowBuilder(); }
        }
        internal void IncreaseServer(IMaskRenderingSurface softMask)
        {
            // The rebuild is skipped only when the old and new soft masks are both null.
            bool updateMask = this.firstNames != null || softMask != null;
            this.firstNames = softMask;
            if (updateMask) { ShowBuilder(); }
        }
        internal void FindMenu(IMaskRenderingSurface clipMask)
        {
            // With no current clip, the new mask is ignored. After a union, the bounds are read
            // from the merged surface.
            if (this.cancelInitialized != null)
            {
                this.cancelInitialized = this.cancelInitialized.Union(this.cancelInitialized, clipMask);
                this.generatorAvailable = (this.cancelInitialized as PdfRenderingSurface).Bounds;
            }
        }
        private void ShowBuilder()
        {
            // The merge covers only the overlap of the clip bounds and the soft-mask bounds.
            // Without a positive overlap, the clip mask is used alone.
            if ((this.cancelInitialized != null) && (this.firstNames != null))
            {
                BoundingBox intersection = BoundingBox.Intersect(this.generatorAvailable, (this.firstNames as PdfRenderingSurface).Bounds);
                if (intersection.Width > 0 && intersection.Height > 0) { this.colorInitialized = this.cancelInitialized.Merge(this.firstNames, intersection); }
                else { this.colorInitialized = this.cancelInitialized; }
                this.lineSet = this.generatorAvailable;
            }
            else if (this.cancelInitialized != null)
            {
                this.colorInitialized = this.cancelInitialized;
                this.lineSet = this.generatorAvailable;
            }
            else if (this.firstNames != null)
            {
                // With only a soft mask, it is expanded to cover the clip bounds.
                this.lineSet = this.generatorAvailable;
                this.colorInitialized = this.firstNames.Expand(this.lineSet);
            }
            else
            {
                this.lineSet = this.generatorAvailable;
                this.colorInitialized = null;
            }
        }
    }
}
