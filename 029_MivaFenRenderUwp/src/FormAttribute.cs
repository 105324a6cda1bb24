/*
 * Keeps a small pool of mask rendering surfaces for reuse. JoinDeployment takes the smallest-area
 * pooled surface that fits the requested size out of the pool, or returns null. OrderPane puts a
 * surface back.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal class FormAttribute
    {
        private HashSet<IMaskRenderingSurface> surfaces;

        internal FormAttribute()
        {
            this.surfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface JoinDeployment(int minWidth, int minHeight)
        {
            if (this.surfaces.Count == 0)
            {
                return(null);
            }

            int smallestArea = int.MaxValue;

            IMaskRenderingSurface bestSurface = null;

            int width, height;


            foreach(IMaskRenderingSurface surface in this.surfaces)
            {
                width = surface.MaskBounds.Width;
                height = surface.MaskBounds.Height;

                // The strict less-than keeps the first of equal-area fits. For a 100x50 request,
                // 120x60 (area 7200) beats 200x50 (area 10000).
                if ((width >= minWidth) && (height >= minHeight) && ((width * height) < smallestArea))
                {
                    bestSurface = surface;

                    smallestArea = (width * height);
                }
            }

            if (bestSurface != null)
            {
                // Removal stops the same surface from being handed out twice before OrderPane
                // returns it.
                this.surfaces.Remove(bestSurface);
            }

            return (bestSurface);
        }

        internal void OrderPane(IMaskRenderingSurface surface)
        {
            // At most eight surfaces are pooled. Extra ones are dropped, and re-adding a pooled
            // surface does nothing.
            if (this.surfaces.Count < 8)
            {
                this.surfaces.Add(surface);
            }
        }
    }
}
