/*
 * Keeps a small set of idle mask surfaces for reuse. OrderActivator hands out the smallest-area
 * surface that is at least width by height and removes it from the set, or returns null when none
 * fits. ListComponent puts a surface back only while fewer than 8 are held.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Pool of reusable mask rendering surfaces
    /// </summary>
    class ResourceScope
    {
        /// <summary>
        /// Holds only idle surfaces. A surface is removed when handed out, so it can't be returned
        /// by OrderActivator again until it is given back through ListComponent.
        /// </summary>
        private HashSet<IMaskRenderingSurface> free_surfaces;

        /// <summary>
        /// Constructor
        /// </summary>
        internal ResourceScope()
        {
            this.free_surfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface OrderActivator(int width, int height)
        {
            if (this.free_surfaces.Count == 0)
            {
                return null;
            }

            // Best-fit search starting from Int32.MaxValue. A surface replaces the current pick
            // only when its area is strictly smaller, so on a tie the first one met in set order
            // wins. Example: for 100 by 50 with free 200x60 (12000) and 120x120 (14400), 200x60 is
            // chosen.
            int area = Int32.MaxValue;
            IMaskRenderingSurface result = null;
            int w, h;
            foreach (IMaskRenderingSurface item in this.free_surfaces)
            {
                w = item.MaskBounds.Width;
                h = item.MaskBounds.Height;
                if (w >= width && h >= height && w * h < area)
                {
                    result = item;
                    area = w * h;
                }
            }
            if (result != null)
            {
                this.free_surfaces.Remove(result);
            }

            return result;
        }

        internal void ListComponent(IMaskRenderingSurface surface)
        {
            //keep at most 8 free masks, a growing number of masks degrades performance

            if (this.free_surfaces.Count < 8)
            {
                // A surface offered while 8 are already held is not kept. Adding one that is
                // already in the set leaves the count unchanged.
                this.free_surfaces.Add(surface);
            }
        }
    }
}
