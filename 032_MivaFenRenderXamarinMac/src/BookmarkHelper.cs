/*
 * Keeps up to eight mask rendering surfaces for reuse: UpdateSelection takes surfaces back, and
 * ClearVector hands out and removes the smallest one that fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class BookmarkHelper
    {
        private HashSet<IMaskRenderingSurface> pool;

        internal BookmarkHelper()
        {
            pool = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Returns null when the pool is empty or no surface meets both minimums.
        /// </summary>
        internal IMaskRenderingSurface ClearVector(int minWidth, int minHeight)
        {
            if (this.pool.Count == 0)
            {
                return null;
            }

            int smallestArea = int.MaxValue;
            IMaskRenderingSurface result = null;

            foreach (IMaskRenderingSurface surface in this.pool)
            {
                int width = surface.MaskBounds.Width;
                int height = surface.MaskBounds.Height;
                // Best fit by area: for a 10x10 request, 12x15 (180) is chosen over 20x20 (400).
                // Because the comparison is strict, the first surface found wins a tie.
                if (width >= minWidth && height >= minHeight && width * height < smallestArea)
                {
                    result = surface;
                    smallestArea = width * height;
                }
            }

            if (result != null)
            {
                // Removing the surface means no other call can hand it out until it is returned.
                this.pool.Remove(result);
            }

            return result;
        }

        internal void UpdateSelection(IMaskRenderingSurface surface)
        {
            // Surfaces offered once the pool holds eight are simply not kept. Re-adding a surface
            // already in the set changes nothing.
            if (this.pool.Count < 8)
            {
                this.pool.Add(surface);
            }
        }
    }
}
