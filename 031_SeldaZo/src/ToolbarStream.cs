/*
 * Tracks mask state as a previous mask with its area, an accumulated soft mask, and a combined
 * CurrentMask with its BoundingBox derived from them. PrintResource and AllocateContext change the
 * inputs and then usually call UpdateMask to rebuild CurrentMask. LoadView grows the previous mask
 * by union when masks keep being applied. The copy constructor copies each field, so the mask
 * surfaces are shared rather than duplicated.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ToolbarStream
    {
        internal BoundingBox BoundingBox;
        internal IMaskRenderingSurface AccumulatedMask;
        internal IMaskRenderingSurface PreviousMask;
        internal BoundingBox PreviousMaskArea;
        internal IMaskRenderingSurface CurrentMask;
        internal bool IsMaskApplied;

        internal ToolbarStream()
        {
        }

        internal ToolbarStream(ToolbarStream model)
        {
            BoundingBox = model.BoundingBox;
            AccumulatedMask = model.AccumulatedMask;
            PreviousMask = model.PreviousMask;
            PreviousMaskArea = model.PreviousMaskArea;
            CurrentMask = model.CurrentMask;
            IsMaskApplied = model.IsMaskApplied;
        }

        /// <summary>
        /// When a mask is already applied and another is applied, the new mask is unioned into the
        /// previous one. Otherwise the previous area is narrowed to its intersection with maskArea,
        /// and the new mask is kept only if that intersection has positive width and height.
        /// </summary>
        internal void PrintResource(IMaskRenderingSurface mask, BoundingBox maskArea, bool applyMask)
        {
            bool isChanged = true;
            if (this.IsMaskApplied && applyMask)
            {
                LoadView(mask);
            }
            else
            {
                this.PreviousMaskArea = BoundingBox.Intersect(this.PreviousMaskArea, maskArea);

                if (this.PreviousMaskArea.X2 > this.PreviousMaskArea.X1 && this.PreviousMaskArea.Y2 > this.PreviousMaskArea.Y1)
                    this.PreviousMask = mask;
                else
                    this.PreviousMask = null;

                // With no previous mask left but a current one present, CurrentMask is cut down to
                // the narrowed area directly and the UpdateMask rebuild is skipped.
                if (this.PreviousMask == null && this.CurrentMask != null)
                {
                    this.CurrentMask = this.CurrentMask.Extract(PreviousMaskArea);
                    this.BoundingBox = PreviousMaskArea;
                    isChanged = false;
                }
            }

            this.IsMaskApplied = applyMask;

            if (isChanged)
                UpdateMask();
        }
        /// <summary>
        /// A rebuild runs whenever the old or the new soft mask is non-null; replacing null with
        /// null does not trigger one.
        /// </summary>
        internal void AllocateContext(IMaskRenderingSurface softMask)
        {
            bool changed = (AccumulatedMask != null) || (softMask != null);
            AccumulatedMask = softMask;
            if (changed)
                UpdateMask();
        }

        /// <summary>
        /// Does nothing when there is no previous mask. Otherwise the area follows the union's
        /// Bounds, read through a PdfRenderingSurface cast.
        /// </summary>
        internal void LoadView(IMaskRenderingSurface newPreviousMask)
        {
            if (this.PreviousMask != null)
            {
                this.PreviousMask = this.PreviousMask.Union(this.PreviousMask, newPreviousMask);
                this.PreviousMaskArea = (this.PreviousMask as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Picks CurrentMask from whichever inputs exist. Previous and accumulated masks are merged
        /// over their overlap; the previous mask is used alone when they don't overlap or no
        /// accumulated mask exists; otherwise the accumulated mask is expanded to PreviousMaskArea,
        /// or the result is null. In every branch BoundingBox ends equal to PreviousMaskArea.
        /// </summary>
        private void UpdateMask()
        {
            if (this.PreviousMask != null)
            {
                if (this.AccumulatedMask != null)
                {
                    // Intersect the mask area with the accumulated mask bounds.
                    BoundingBox maskBoundingBox = BoundingBox.Intersect(this.PreviousMaskArea, (this.AccumulatedMask as PdfRenderingSurface).Bounds);

                    if (maskBoundingBox.Width > 0 && maskBoundingBox.Height > 0)
                    {
                        this.CurrentMask = this.PreviousMask.Merge(this.AccumulatedMask, maskBoundingBox);
                    }
                    else
                    {
                        this.CurrentMask = this.PreviousMask;
                    }
                }
                else
                    this.CurrentMask = this.PreviousMask;
                this.BoundingBox = this.PreviousMaskArea;
            }
            else if (this.AccumulatedMask != null)
            {
                BoundingBox = PreviousMaskArea;
                CurrentMask = AccumulatedMask.Expand(BoundingBox);
            }
            else
            {
                BoundingBox = PreviousMaskArea;
                CurrentMask = null;
            }
        }
    }
}
