/*
 * Tracks a clip surface and an optional mask surface with their bounds, and derives one effective
 * surface and bounds from them. UpdateAspect narrows the clip bounds, or on consecutive combining
 * calls unions the new surface into the clip. ExtractPath replaces the mask. Both lead into
 * ListTemplate, which recomputes activeTimer and valuesDisposed from currentContainer,
 * timerCollection and previousReason, so those fields must be set before it runs.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ActivatorTree
    {
        /// <summary>
        /// Bounds of the derived surface; ListTemplate and the empty-clip branch of UpdateAspect
        /// set it to previousReason.
        /// </summary>
        internal BoundingBox valuesDisposed;

        internal IMaskRenderingSurface activeTimer;

        internal IMaskRenderingSurface currentContainer;

        internal BoundingBox previousReason;

        internal IMaskRenderingSurface timerCollection;

        /// <summary>
        /// Whether the previous UpdateAspect call combined; only two combining calls in a row take
        /// the union path.
        /// </summary>
        internal bool generatorCount;

        internal ActivatorTree()
        {
        }

        /// <summary>
        /// Copies field by field, so the copy shares the same surface objects with other.
        /// </summary>
        internal ActivatorTree(ActivatorTree other)
        {
            this.valuesDisposed = other.valuesDisposed;
            this.activeTimer = other.activeTimer;
            this.currentContainer = other.currentContainer;
            this.previousReason = other.previousReason;
            this.timerCollection = other.timerCollection;
            this.generatorCount = other.generatorCount;
        }

        internal void UpdateAspect(IMaskRenderingSurface surface, BoundingBox clipBounds, bool combine)
        {
            bool rebuild = true;
            if (generatorCount & combine)
            {
                Join(surface);
            }
            else
            {
                // Clip bounds only shrink across non-combining updates, e.g. (0,0,100,100)
                // intersected with (50,50,150,150) gives (50,50,100,100), a non-empty area that
                // keeps the surface.
                previousReason = BoundingBox.Intersect(previousReason, clipBounds);
                if (previousReason.X2 > previousReason.X1 && previousReason.Y2 > previousReason.Y1)
                {
                    this.currentContainer = surface;
                }
                else
                {
                    this.currentContainer = null;
                }
                // With an empty clip, the existing derived surface is cut down to the bounds
                // instead of being rebuilt.
                if (this.currentContainer == null && this.activeTimer != null)
                {
                    this.activeTimer = this.activeTimer.Extract(previousReason);
                    this.valuesDisposed = previousReason;
                    rebuild = false;
                }
            }
            generatorCount = combine;
            if (rebuild)
            {
                ListTemplate();
            }
        }

        internal void ExtractPath(IMaskRenderingSurface surface)
        {
            // Rebuild is skipped only when the mask was null and stays null.
            bool rebuild = timerCollection != null || surface != null;
            timerCollection = surface;
            if (rebuild)
            {
                ListTemplate();
            }
        }

        internal void Join(IMaskRenderingSurface surface)
        {
            if (currentContainer != null)
            {
                currentContainer = currentContainer.Union(currentContainer, surface);
                // The new clip bounds come from the union surface's Bounds, read through
                // PdfRenderingSurface.
                previousReason = (currentContainer as PdfRenderingSurface).Bounds;
            }
        }

        private void ListTemplate()
        {
            if (currentContainer != null && timerCollection != null)
            {
                BoundingBox overlap = BoundingBox.Intersect(previousReason, (timerCollection as PdfRenderingSurface).Bounds);
                // Merges only where clip and mask actually overlap; otherwise the clip alone is
                // used.
                if (overlap.Width > 0 && overlap.Height > 0)
                {
                    activeTimer = currentContainer.Merge(timerCollection, overlap);
                }
                else
                {
                    activeTimer = currentContainer;
                }
                valuesDisposed = previousReason;
            }
            else if (currentContainer != null)
            {
                activeTimer = currentContainer;
                valuesDisposed = previousReason;
            }
            else if (timerCollection != null)
            {
                valuesDisposed = previousReason;
                // Without a clip, the mask is expanded to the clip bounds.
                activeTimer = timerCollection.Expand(valuesDisposed);
            }
            else
            {
                valuesDisposed = previousReason;
                activeTimer = null;
            }
        }
    }
}
