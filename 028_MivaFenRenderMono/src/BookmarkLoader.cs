/*
 * Maintains a combined mask surface (mask1) and its bounds (maskBoundingBox), derived from a
 * second mask (mask2), a clip mask (mask) and the tracked bounds (mask1Bounds). SetMask2 and
 * SetClipMask2 update these inputs, and each normally ends in ComputeMask, which rebuilds mask1
 * from whatever fields are set. The copy constructor copies the surface references, so a copy
 * shares the same surface objects as its source.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Mono
{
    internal class BookmarkLoader
    {
        internal BookmarkLoader()
        {

        }

        internal BookmarkLoader(BookmarkLoader source)
        {
            this.maskBoundingBox = source.maskBoundingBox;
            this.mask1 = source.mask1;
            this.mask2 = source.mask2;
            this.mask1Bounds = source.mask1Bounds;
            this.mask = source.mask;
            this.maskDirty = source.maskDirty;
        }

        internal BoundingBox maskBoundingBox;
        internal IMaskRenderingSurface mask1;
        internal IMaskRenderingSurface mask2;
        internal BoundingBox mask1Bounds;
        internal IMaskRenderingSurface mask;
        internal bool maskDirty;

        internal void SetMask2(IMaskRenderingSurface mask2, BoundingBox mask2Bounds, bool dirty)
        {
            bool update = true;

            // When both the stored and the incoming state are dirty, the new mask is unioned into
            // the existing mask2 instead of narrowing the bounds; if mask2 is null, nothing
            // changes.
            if (maskDirty && dirty)
            {
                ComputeMask1(mask2);
            }
            else
            {
                this.mask1Bounds = BoundingBox.Intersect(this.mask1Bounds, mask2Bounds);

                // Keeps mask2 only if the intersected bounds have positive area; for example X1 =
                // 10 and X2 = 10 drops it.
                if (this.mask1Bounds.X2 > this.mask1Bounds.X1 && this.mask1Bounds.Y2 > this.mask1Bounds.Y1)
                {
                    this.mask2 = mask2;
                }
                else
                {
                    this.mask2 = null;
                }

                // With no mask2 left, mask1 is cropped to the narrowed bounds and ComputeMask is
                // skipped, because it would otherwise rebuild mask1 from the clip mask or clear
                // it.
                if (this.mask2 == null && this.mask1 != null)
                {
                    this.mask1 = this.mask1.Extract(this.mask1Bounds);
                    this.maskBoundingBox = this.mask1Bounds;
                    update = false;
                }
            }

            this.maskDirty = dirty;

            if (update)
            {
                ComputeMask();
            }
        }

        internal void SetClipMask2(IMaskRenderingSurface clipMask2)
        {
            // Recomputes only when a clip mask was or will be present, so replacing null with null
            // leaves mask1 untouched.
            bool update = this.mask != null || clipMask2 != null;

            this.mask = clipMask2;

            if (update)
            {
                ComputeMask();
            }
        }

        internal void ComputeMask1(IMaskRenderingSurface newMask)
        {
            if (this.mask2 != null)
            {
                this.mask2 = this.mask2.Union(this.mask2, newMask);
                // Requires the union result to be a PdfRenderingSurface; otherwise the cast yields
                // null and reading Bounds throws.
                this.mask1Bounds = (this.mask2 as PdfRenderingSurface).Bounds;
            }
        }

        private void ComputeMask()
        {
            if (this.mask2 != null)
            {
                if (this.mask != null)
                {
                    BoundingBox bounds = BoundingBox.Intersect(this.mask1Bounds, (this.mask as PdfRenderingSurface).Bounds);

                    // Merges with the clip mask only where the two overlap with positive area;
                    // otherwise mask2 is used unchanged.
                    if (bounds.Width > 0 && bounds.Height > 0)
                    {
                        this.mask1 = this.mask2.Merge(this.mask, bounds);
                    }
                    else
                    {
                        this.mask1 = this.mask2;
                    }

                    maskBoundingBox = this.mask1Bounds;
                }
                else
                {
                    this.mask1 = this.mask2;
                    maskBoundingBox = this.mask1Bounds;
                }
            }
            else if (this.mask != null)
            {
                maskBoundingBox = this.mask1Bounds;
                // With only a clip mask present, it is expanded to the tracked bounds to serve as
                // mask1.
                this.mask1 = this.mask.Expand(maskBoundingBox);
            }
            else
            {
                maskBoundingBox = this.mask1Bounds;
                this.mask1 = null;
            }
        }
    }
}
