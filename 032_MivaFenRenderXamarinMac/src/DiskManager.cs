/*
 * Tracks a clip rectangle, a mask surface clipped to it, and a separate soft-mask surface, and
 * combines them into one cached surface with its bounding box. DeleteBitmap and SplitAddin update
 * the inputs, and each falls through to SplitStub, which rebuilds the cached surface from whatever
 * inputs are currently set.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DiskManager
    {
        internal BoundingBox managerMap;
        internal IMaskRenderingSurface logCache;
        internal IMaskRenderingSurface optionsSet;
        internal BoundingBox versionHeader;
        internal IMaskRenderingSurface logPosition;
        internal bool variableCollection;
        internal DiskManager()
        {
        }

        /// <summary>
        /// Copies every field; the surface fields end up referring to the same surface objects as
        /// the source.
        /// </summary>
        internal DiskManager(DiskManager other)
        {
            this.managerMap = other.managerMap;
            this.logCache = other.logCache;
            this.optionsSet = other.optionsSet;
            this.versionHeader = other.versionHeader;
            this.logPosition = other.logPosition;
            this.variableCollection = other.variableCollection;
        }

        internal void DeleteBitmap(IMaskRenderingSurface mask, BoundingBox clipBounds, bool union)
        {
            bool rebuild = true;
            // Merging only happens when this call and the previous call both passed union as true;
            // otherwise the clip region is narrowed instead.
            if (this.variableCollection && union)
            {
                ChangeTextFile(mask);
            }
            else
            {

                // For example, a box of (0,0)-(10,10) clipped by (5,5)-(20,20) becomes
                // (5,5)-(10,10).
                this.versionHeader = BoundingBox.Intersect(this.versionHeader, clipBounds);
                // The mask is kept only when the narrowed box has a positive width and height.
                if (this.versionHeader.X2 > this.versionHeader.X1 && this.versionHeader.Y2 > this.versionHeader.Y1)
                {
                    this.optionsSet = mask;
                }
                else
                {
                    this.optionsSet = null;
                }

                // When there is no mask, the existing cached surface is cut down to the new box in
                // place, so the rebuild is skipped.
                if (this.optionsSet == null && this.logCache != null)
                {
                    this.logCache = this.logCache.Extract(this.versionHeader);
                    this.managerMap = this.versionHeader;
                    rebuild = false;
                }

            }

            this.variableCollection = union;

            if (rebuild)
            {
                SplitStub();
            }
        }

        internal void SplitAddin(IMaskRenderingSurface softMask)
        {
            // A rebuild is needed when either the old or the new soft mask is set, so clearing a
            // soft mask also refreshes the cache.
            var changed = (this.logPosition != null) || (softMask != null);
            logPosition = softMask;
            if (changed)
            {
                SplitStub();
            }
        }

        internal void ChangeTextFile(IMaskRenderingSurface mask)
        {
            if (this.optionsSet != null)
            {
                this.optionsSet = this.optionsSet.Union(this.optionsSet, mask);
                // The clip box grows to the bounds of the merged mask.
                this.versionHeader = ((this.optionsSet as PdfRenderingSurface).Bounds);
            }
        }

        private void SplitStub()
        {
            if (this.optionsSet != null && this.logPosition != null)
            {
                BoundingBox overlap = BoundingBox.Intersect(this.versionHeader, (this.logPosition as PdfRenderingSurface).Bounds);
                // The two masks are merged only when their overlap has a positive area; otherwise
                // the mask is used unchanged.
                if (overlap.Width > 0 && overlap.Height > 0)
                {
                    this.logCache = this.optionsSet.Merge(this.logPosition, overlap);
                }
                else
                {
                    this.logCache = this.optionsSet;
                }
                this.managerMap = this.versionHeader;
            }
            else if (this.optionsSet != null)
            {
                this.logCache = this.optionsSet;
                this.managerMap = this.versionHeader;
            }
            else if (this.logPosition != null)
            {
                this.managerMap = this.versionHeader;
                // With only a soft mask set, it is expanded to the current clip box.
                this.logCache = this.logPosition.Expand(this.managerMap);
            }
            else
            {
                this.managerMap = this.versionHeader;
                this.logCache = null;
            }
        }
    }
}
