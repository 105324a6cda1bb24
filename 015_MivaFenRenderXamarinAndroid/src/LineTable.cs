/*
 * Tracks a clip mask. addSurface and addSurfaceBounds hold the accumulated clip, combinedSurface
 * an extra mask to combine with it, and surface with bounds the result that BatchBuildGroup
 * rebuilds after each change. UpdateView adds a clip, merging it into the current one while
 * clipping continues and intersecting otherwise.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    class LineTable
    {
		internal BoundingBox bounds;
		internal IMaskRenderingSurface surface;

		internal IMaskRenderingSurface addSurface;
		internal BoundingBox addSurfaceBounds;

        internal IMaskRenderingSurface combinedSurface;
        internal bool inClipping;

        internal LineTable()
        {
        }

        /// <summary>
        /// Copies every field; the surfaces are shared by reference with groupProps, not
        /// duplicated.
        /// </summary>
        internal LineTable(LineTable groupProps)
		{
			bounds = groupProps.bounds;
			surface = groupProps.surface;
			addSurface = groupProps.addSurface;
			addSurfaceBounds = groupProps.addSurfaceBounds;
            combinedSurface = groupProps.combinedSurface;
            inClipping = groupProps.inClipping;
		}

        internal void UpdateView(IMaskRenderingSurface surface, BoundingBox bounds, bool inClipping)
        {
            bool doUpdate = true;
            
            // While clipping continues, the new surface is unioned into the clip and the bounds
            // grow to the union.
            if (inClipping && this.inClipping)
            {
                this.AttachEmulator(surface);
            }
            else
            {
                // Otherwise the clip shrinks to its overlap with the new bounds; an empty overlap
                // clears addSurface.
                this.addSurfaceBounds = BoundingBox.Intersect(this.addSurfaceBounds, bounds);
                if (this.addSurfaceBounds.X2 > this.addSurfaceBounds.X1 && this.addSurfaceBounds.Y2 > this.addSurfaceBounds.Y1)
                {
                    this.addSurface = surface;
                }
                else
                {
                    this.addSurface = null;
                }

                // With no clip left but an existing result, the result is cut down to the new
                // bounds and the rebuild is skipped, so combinedSurface is not reapplied here.
                if (this.addSurface == null && this.surface != null)
                {
                    this.surface = this.surface.Extract(this.addSurfaceBounds);
                    this.bounds = this.addSurfaceBounds;
                    doUpdate = false;
                }
            }

            this.inClipping = inClipping;

            if (doUpdate)
            {
                this.BatchBuildGroup();
            }
        }

        internal void BatchBuildGroup(IMaskRenderingSurface combinedSurface)
        {
            // Rebuilds only when the old or the new combined surface is non-null; passing null
            // while none is set does nothing.
            bool doUpdate = this.combinedSurface != null || combinedSurface != null;

            this.combinedSurface = combinedSurface;

            if (doUpdate)
            {
                this.BatchBuildGroup();
            }
        }

        internal void AttachEmulator(IMaskRenderingSurface surface)
        {
            // Does nothing without a current clip; the bounds are read back from the union through
            // PdfRenderingSurface.
            if (this.addSurface != null)
            {
                this.addSurface = this.addSurface.Union(this.addSurface, surface);
                this.addSurfaceBounds = ((PdfRenderingSurface)addSurface).Bounds;
            }
        }

        /// <summary>
        /// Four cases: clip and combined surface merge over their overlap, or the clip is used
        /// alone when they don't overlap; a clip alone is used as is; a combined surface alone is
        /// expanded to the clip bounds; neither leaves no surface. bounds always ends as
        /// addSurfaceBounds.
        /// </summary>
        private void BatchBuildGroup()
        {
            if (this.addSurface != null)
            {
                if (this.combinedSurface != null)
                {
                    BoundingBox intersection = BoundingBox.Intersect(this.addSurfaceBounds, ((PdfRenderingSurface)this.combinedSurface).Bounds);

                    if (intersection.Width > 0 && intersection.Height > 0)
                    {
                        this.surface = this.addSurface.Merge(this.combinedSurface, intersection);
                    }
                    else
                    {
                        this.surface = this.addSurface;
                    }

                    this.bounds = this.addSurfaceBounds;

                }
                else
                {
                    this.surface = this.addSurface;
                    this.bounds = this.addSurfaceBounds;
                }
            }
            else if (this.combinedSurface != null)
            {
                this.bounds = this.addSurfaceBounds;
                this.surface = this.combinedSurface.Expand(this.bounds);
            }
            else
            {
                this.bounds = this.addSurfaceBounds;
                this.surface = null;
            }
        }
    }
}
