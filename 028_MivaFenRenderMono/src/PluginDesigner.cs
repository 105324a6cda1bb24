/*
 * Keeps a pool of at most eight mask surfaces for reuse. ListLine adds a mask to the pool, and
 * ShowConfig removes and returns the smallest mask that covers a requested size.
 */
using System.Collections.Generic;
using System.Linq;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// For reusable masks, caching small .NET memory allocation
    /// </summary>
    internal class PluginDesigner
    {
        private HashSet<IMaskRenderingSurface> cachedMasks;

        internal PluginDesigner()
        {
            cachedMasks = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Returns null when no mask is at least minWidth by minHeight. Because the area test uses
        /// a strict less-than, a tie keeps the mask found first. The chosen mask leaves the set, so
        /// it cannot be handed out twice.
        /// </summary>
        internal IMaskRenderingSurface ShowConfig(int minWidth, int minHeight)
        {
            if (this.cachedMasks.Count == 0) return null;

            int smallestArea = int.MaxValue;
            IMaskRenderingSurface bestMask = null;

            foreach (IMaskRenderingSurface mask in this.cachedMasks)
            {
                int width = mask.MaskBounds.Width;
                int height = mask.MaskBounds.Height;

                if (width >= minWidth && height >= minHeight)
                {
                    if (width * height < smallestArea)
                    {
                        bestMask = mask;
                        smallestArea = width * height;
                    }
                }
            }

            if (bestMask != null)
            {
                this.cachedMasks.Remove(bestMask);
            }

            return bestMask;
        }

        internal void ListLine(IMaskRenderingSurface mask)
        {
            // When the pool is full the mask is dropped; a mask already in the set leaves it
            // unchanged.
            if (this.cachedMasks.Count < 8)
            {
                this.cachedMasks.Add(mask);
            }
        }
    }

}
