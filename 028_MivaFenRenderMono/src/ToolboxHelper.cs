/*
 * Keeps the current clip mask (pathPosition) with its bounds (filterDisposed) and a second mask
 * (previousOutput), and derives from them the effective mask namesMap and its bounds fontMap.
 * SplitOutline and TestServer change the current mask, DisableToolbar replaces the second mask,
 * and NavigatePlugin recomputes the effective mask after either change. The copy constructor
 * copies all six fields from the source.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class ToolboxHelper
    {
        internal BoundingBox fontMap;
        internal IMaskRenderingSurface namesMap;
        internal IMaskRenderingSurface pathPosition;
        internal BoundingBox filterDisposed;
        internal IMaskRenderingSurface previousOutput;
        /// <summary>
        /// Records the combine argument of the last SplitOutline call; when both this value and the
        /// next call's combine are true, the new mask is unioned into the current one instead of
        /// replacing it.
        /// </summary>
        internal bool fontHeader;

        internal ToolboxHelper()
        {
        }

        internal ToolboxHelper(ToolboxHelper source)
        {
            this.fontMap = source.fontMap;
            namesMap = source.namesMap;
            pathPosition = source.pathPosition;
            filterDisposed = source.filterDisposed;
            previousOutput = source.previousOutput;
            fontHeader = source.fontHeader;
        }

        /// <summary>
        /// In the non-combining case the bounds are narrowed by clipBox, and an empty result drops
        /// the current mask. If the mask is dropped while an effective mask exists, that effective
        /// mask is cut down to the new bounds with Extract, and the recomputation is skipped.
        /// </summary>
        internal void SplitOutline(IMaskRenderingSurface mask, BoundingBox clipBox, bool combine)
        {
            bool navigate = true;

            if (fontHeader & combine)
            {
                TestServer(mask);
            }
            else
            {
                filterDisposed = BoundingBox.Intersect(filterDisposed, clipBox);

                // An intersection with no positive width or no positive height counts as empty.
                if (filterDisposed.X2 > filterDisposed.X1 && filterDisposed.Y2 > filterDisposed.Y1)
                {
                    this.pathPosition = mask;
                }
                else
                {
                    this.pathPosition = null;
                }

                if (this.pathPosition == null && this.namesMap != null)
                {
                    this.namesMap = this.namesMap.Extract(filterDisposed);
                    this.fontMap = filterDisposed;
                    navigate = false;
                }
            }

            fontHeader = combine;

            if (navigate)
            {
                NavigatePlugin();
            }
        }

        internal void DisableToolbar(IMaskRenderingSurface mask)
        {
            // Recomputation happens only if the old or the new mask is non-null; when both are
            // null, nothing changes.
            bool changed = previousOutput != null || mask != null;

            previousOutput = mask;

            if (changed)
            {
                NavigatePlugin();
            }
        }

        /// <summary>
        /// The union is made only when a current mask exists, so a null current mask stays null and
        /// the new mask is ignored. The bounds are then read from the result as a
        /// PdfRenderingSurface.
        /// </summary>
        internal void TestServer(IMaskRenderingSurface mask)
        {
            if (pathPosition != null)
            {
                pathPosition = pathPosition.Union(pathPosition, mask);

                filterDisposed = (pathPosition as PdfRenderingSurface).Bounds;
            }
        }

        private void NavigatePlugin()
        {
            if (pathPosition != null && previousOutput != null)
            {
                BoundingBox overlap = BoundingBox.Intersect(filterDisposed, (previousOutput as PdfRenderingSurface).Bounds);

                // When both masks exist and their bounds overlap, they are merged over the
                // overlap; otherwise the current mask alone becomes effective.
                if (overlap.Width > 0 && overlap.Height > 0)
                {
                    namesMap = pathPosition.Merge(previousOutput, overlap);
                }
                else
                {
                    namesMap = pathPosition;
                }

                fontMap = filterDisposed;
            }
            else
            {
                if (pathPosition != null)
                {
                    namesMap = pathPosition;
                    fontMap = filterDisposed;
                }
                else
                {
                    if (previousOutput != null)
                    {
                        fontMap = filterDisposed;
                        // When only the second mask exists, it is expanded to the current bounds.
                        namesMap = previousOutput.Expand(fontMap);
                    }
                    else
                    {
                        fontMap = filterDisposed;
                        namesMap = null;
                    }
                }
            }
        }
    }
}
