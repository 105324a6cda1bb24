/*
 * Keeps a small pool of mask rendering surfaces for reuse. SplitEmulator offers a surface to the
 * pool, and PrintGroup hands out the smallest pooled surface that fits a requested size and
 * removes it from the pool.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class TextFileToken
    {
        private HashSet<IMaskRenderingSurface> cachedSurfaces;

        internal TextFileToken()
        {
            cachedSurfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface PrintGroup(int minWidth, int minHeight)
        {
            if (this.cachedSurfaces.Count == 0)
            {
                return null;
            }
            // Starts at int.MaxValue so any fitting surface wins the first time. Ties keep the
            // earlier surface because the comparison is strict.
            int smallestArea = 2147483647;
            IMaskRenderingSurface bestSurface = null;
            foreach (IMaskRenderingSurface current in this.cachedSurfaces)
            {
                int width = current.MaskBounds.Width;
                int height = current.MaskBounds.Height;
                if (width >= minWidth && height >= minHeight && width * height < smallestArea)
                {
                    bestSurface = current;
                    smallestArea = width * height;
                }
            }
            if (bestSurface != null)
            {
                // Removing the chosen surface means it is handed out only once. Null is returned
                // when no surface fits.
                this.cachedSurfaces.Remove(bestSurface);
            }
            return bestSurface;
        }

        internal void SplitEmulator(IMaskRenderingSurface surface)
        {
            // Holds at most 8 surfaces, and extra ones are not kept. Adding a surface that is
            // already pooled leaves the set unchanged.
            if (this.cachedSurfaces.Count < 8)
            {
                this.cachedSurfaces.Add(surface);
            }
        }
    }
}
