/*
 * Keeps a combined mask surface, `rendering`, built from a current surface and an optional
 * highlight, plus the bounds it covers. RebuildQueue and AllocatePath update these inputs and then
 * usually call RecalculateQueue, which rebuilds `rendering` and `previousRender` from whichever
 * surfaces are present. The copying constructor copies every field, so the surface objects end up
 * shared between the two instances.
 */
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class OptionsSite
    {
        internal BoundingBox previousRender;
        internal IMaskRenderingSurface rendering;
        internal IMaskRenderingSurface currentRendering;

        internal BoundingBox currentRenderingBounds;
        internal IMaskRenderingSurface highlight;

        internal bool currentRedactAnnotations;

        internal OptionsSite() { }

        internal OptionsSite(OptionsSite previousState)
        {
            previousRender = previousState.previousRender;
            rendering = previousState.rendering;
            currentRendering = previousState.currentRendering;
            currentRenderingBounds = previousState.currentRenderingBounds;
            highlight = previousState.highlight;
            currentRedactAnnotations = previousState.currentRedactAnnotations;
        }

        /// <summary>
        /// When both the stored and the new redact flags are set, the incoming surface is unioned
        /// into the current one. Otherwise the current bounds shrink to their overlap with the new
        /// bounds, and the incoming surface is kept only if that overlap has positive width and
        /// height.
        /// </summary>
        internal void RebuildQueue(IMaskRenderingSurface previousRendering, BoundingBox previousRenderBounds, bool redactAnnotations)
        {
            bool changed = true;

            if (currentRedactAnnotations && redactAnnotations)
            {
                DeleteDockingPane(previousRendering);
            }
            else
            {
                currentRenderingBounds = BoundingBox.Intersect(currentRenderingBounds, previousRenderBounds);

                if (currentRenderingBounds.X2 > currentRenderingBounds.X1 && currentRenderingBounds.Y2 > currentRenderingBounds.Y1)
                {
                    currentRendering = previousRendering;
                }
                else
                {
                    currentRendering = null;
                }

                // With no current surface left but an existing combined one, the combined surface
                // is cropped to the new bounds and recalculation is skipped, so the highlight is
                // not merged in again.
                if (currentRendering == null && rendering != null)
                {
                    rendering = rendering.Extract(currentRenderingBounds);
                    previousRender = currentRenderingBounds;
                    changed = false;
                }
            }

            // The flag is stored after it is tested, so the next call compares against this call's
            // value.
            currentRedactAnnotations = redactAnnotations;

            if (changed)
            {
                RecalculateQueue();
            }
        }

        internal void AllocatePath(IMaskRenderingSurface maskRendering)
        {
            // Recalculation is skipped only when the old and new highlight are both null.
            bool changed = highlight != null || maskRendering != null;

            highlight = maskRendering;

            if (changed)
            {
                RecalculateQueue();
            }
        }

        internal void DeleteDockingPane(IMaskRenderingSurface renderedRedactions)
        {
            // Does nothing when there is no current surface, so the redactions are then dropped.
            if (currentRendering != null)
            {
                currentRendering = currentRendering.Union(currentRendering, renderedRedactions);
                currentRenderingBounds = (currentRendering as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Picks one of four cases by which of `currentRendering` and `highlight` are non-null; in
        /// every case `previousRender` is set to the current bounds.
        /// </summary>
        private void RecalculateQueue()
        {
            if (currentRendering != null && highlight != null)
            {
                BoundingBox intersect = BoundingBox.Intersect(currentRenderingBounds, (highlight as PdfRenderingSurface).Bounds);

                // Example: current bounds spanning x 0–10 and highlight spanning x 5–20 overlap on
                // x 5–10, a width of 5, so the highlight is merged over that region only.
                if (intersect.Width > 0 && intersect.Height > 0)
                {
                    rendering = currentRendering.Merge(highlight, intersect);
                }
                else
                {
                    rendering = currentRendering;
                }

                previousRender = currentRenderingBounds;
            }
            else if (currentRendering != null)
            {
                rendering = currentRendering;
                previousRender = currentRenderingBounds;
            }
            else if (highlight != null)
            {
                previousRender = currentRenderingBounds;
                // A highlight with no current surface is expanded to the current bounds.
                rendering = highlight.Expand(previousRender);
            }
            else
            {
                previousRender = currentRenderingBounds;
                rendering = null;
            }
        }
    }
}
