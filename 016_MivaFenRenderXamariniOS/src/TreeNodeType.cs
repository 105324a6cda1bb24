/*
 * Pools released mask rendering surfaces for reuse: a caller takes the smallest pooled surface
 * that fits a requested size, then hands it back when finished. A taken surface leaves the pool,
 * so it can't be given out twice before it returns.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TreeNodeType
    {
        HashSet<IMaskRenderingSurface> surfacePool;

        internal TreeNodeType()
        {
            surfacePool = new HashSet<IMaskRenderingSurface>();
        }
        /// <summary>
        /// Best fit by area. For a 5x5 request, a 20x5 surface and a 10x10 surface both have area
        /// 100, and the strict less-than keeps whichever the set yields first. Returns null if
        /// nothing fits.
        /// </summary>
        internal IMaskRenderingSurface NavigateProcess(int minWidth, int minHeight)
        {
            if (this.surfacePool.Count == 0)
            {
                return null;
            }
            int smallestArea = int.MaxValue;            
            IMaskRenderingSurface bestSurface = null;
            foreach (IMaskRenderingSurface surface in this.surfacePool)
            {
                int width = surface.MaskBounds.Width;
                int height = surface.MaskBounds.Height;
                if(width >= minWidth && height >= minHeight && (width * height) < smallestArea)
                {
                    bestSurface = surface;
                    smallestArea = width * height;
                }
            }
            if (bestSurface != null)
            {
                this.surfacePool.Remove(bestSurface);
            }
            return bestSurface;
        }

        internal void DisconnectForm(IMaskRenderingSurface surface)
        {
            // The pool is capped at eight, so a surface returned to a full pool is not kept.
            // Adding a surface that is already pooled changes nothing.
            if (this.surfacePool.Count < 8)
            {
                this.surfacePool.Add(surface);
            }            
        }
    }
}
