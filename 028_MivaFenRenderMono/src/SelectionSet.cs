/*
 * Tracks a clip mask with its bounds plus a second mask, and derives from them the effective mask
 * and bounds held in parentValues and categoryList. EnableXmlFile narrows the clip or, when
 * accumulating, unions into it, and IncreaseLine swaps the second mask. Both then normally
 * recompute through UpdateEffectiveMask, which pairs the clip bounds with the merged overlap, one
 * mask alone, or no mask.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class SelectionSet
    {
        internal BoundingBox categoryList;
        internal IMaskRenderingSurface parentValues;
        internal IMaskRenderingSurface nodeCache;
        internal BoundingBox variableID;
        internal IMaskRenderingSurface syncObjectEnabled;
        internal bool pathCache;

        internal SelectionSet()
        {
        }

        /// <summary>
        /// Copies references only, so the copy shares its mask surfaces with the source.
        /// </summary>
        internal SelectionSet(SelectionSet source)
        {
            this.categoryList = source.categoryList;
            this.parentValues = source.parentValues;
            this.nodeCache = source.nodeCache;
            this.variableID = source.variableID;
            this.syncObjectEnabled = source.syncObjectEnabled;
            this.pathCache = source.pathCache;
        }

        internal void EnableXmlFile(IMaskRenderingSurface mask, BoundingBox bounds, bool accumulate)
        {
            bool update = true;
            // Two accumulating calls in a row union the new mask into the current clip and ignore
            // bounds; any other call intersects bounds with the clip bounds.
            if (this.pathCache & accumulate)
            {
                this.UncheckQueue(mask);
            }
            else
            {
                this.variableID = BoundingBox.Intersect(this.variableID, bounds);
                // A box whose X2 equals X1, e.g. both 10, counts as empty and drops the clip mask.
                if (this.variableID.X2 > this.variableID.X1 && this.variableID.Y2 > this.variableID.Y1)
                {
                    this.nodeCache = mask;
                }
                else
                {
                    this.nodeCache = null;
                }

                // With no clip mask left, an existing effective mask is cut to the new bounds with
                // Extract and used as is, skipping the recompute.
                if (this.nodeCache == null && this.parentValues != null)
                {
                    this.parentValues = this.parentValues.Extract(this.variableID);
                    this.categoryList = this.variableID;
                    update = false;
                }
            }

            this.pathCache = accumulate;

            if (update)
            {
                this.UpdateEffectiveMask();
            }
        }

        internal void IncreaseLine(IMaskRenderingSurface mask)
        {
            // Recomputes only when a mask is set or cleared; replacing null with null changes
            // nothing.
            bool update = this.syncObjectEnabled != null || mask != null;
            this.syncObjectEnabled = mask;
            if (update)
            {
                this.UpdateEffectiveMask();
            }
        }

        internal void UncheckQueue(IMaskRenderingSurface mask)
        {
            if (this.nodeCache != null)
            {
                this.nodeCache = this.nodeCache.Union(this.nodeCache, mask);
                // The union result must be a PdfRenderingSurface, or the as-cast yields null and
                // reading Bounds throws.
                this.variableID = (this.nodeCache as PdfRenderingSurface).Bounds;
            }
        }

        private void UpdateEffectiveMask()
        {
            // In each of the four cases the effective bounds become the clip bounds; only the
            // choice of mask differs.
            if (this.nodeCache != null)
            {
                if (this.syncObjectEnabled != null)
                {
                    BoundingBox overlap = BoundingBox.Intersect(this.variableID, (this.syncObjectEnabled as PdfRenderingSurface).Bounds);
                    // Merge runs only when the overlap has positive width and height; otherwise
                    // the clip mask is used alone.
                    if (overlap.Width > 0 && overlap.Height > 0)
                    {
                        this.parentValues = this.nodeCache.Merge(this.syncObjectEnabled, overlap);
                    }
                    else
                    {
                        this.parentValues = this.nodeCache;
                    }

                    this.categoryList = this.variableID;
                }
                else
                {
                    this.parentValues = this.nodeCache;
                    this.categoryList = this.variableID;
                }
            }
            else if (this.syncObjectEnabled != null)
            {
                this.categoryList = this.variableID;
                this.parentValues = this.syncObjectEnabled.Expand(this.categoryList);
            }
            else
            {
                this.categoryList = this.variableID;
                this.parentValues = null;
            }
        }
    }
}
