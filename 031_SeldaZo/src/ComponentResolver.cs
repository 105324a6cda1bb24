/*
 * Pools up to 8 mask surfaces for reuse. HideAddin stores a surface, and DisconnectOutline removes
 * and returns the smallest stored surface that fits the requested width and height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Implements saving/reusing of recently created mask surfaces.
    /// </summary>
    internal class ComponentResolver
    {
        /// <summary>
        /// Holds the pooled surfaces. Because it is a set, a surface can be held only once.
        /// </summary>
        private HashSet<IMaskRenderingSurface> firstFont;

        internal ComponentResolver()
        {
            firstFont = new HashSet<IMaskRenderingSurface>();
        }



        /// <summary>
        /// A 100 by 50 request picks a 110 by 100 surface (area 11000) over a 200 by 60 one (area
        /// 12000), and skips a 90 wide one. When nothing fits it returns null and the pool stays
        /// unchanged.
        /// </summary>
        internal IMaskRenderingSurface DisconnectOutline(int firstFont, int categoryMap)
        {
            if (this.firstFont.Count == 0)
            {
                return null;
            }

            int closestSurfaceArea = int.MaxValue;

            IMaskRenderingSurface closestSurface = null;

            foreach (var ms in this.firstFont)
            {
                var w1 = ms.MaskBounds.Width;
                var h1 = ms.MaskBounds.Height;

                if (w1 >= firstFont && h1 >= categoryMap && w1 * h1 < closestSurfaceArea)
                {
                    closestSurface = ms;
                    closestSurfaceArea = w1 * h1;
                }
            }

            if (closestSurface != null)
            {
                bool wasRemoved = this.firstFont.Remove(closestSurface);
            }

            return closestSurface;
        }


        /// <summary>
        /// A surface offered while 8 are already held is dropped, and a surface already stored is
        /// ignored.
        /// </summary>
        internal void HideAddin(IMaskRenderingSurface firstFont)
        {
            if (this.firstFont.Count < 8)
            {
                this.firstFont.Add(firstFont);
            }
        }
    }
}
