/*
 * Keeps a small pool of reusable mask rendering surfaces. DisconnectToolbar adds a surface to the
 * pool, and ListMethod takes out the smallest one large enough for a requested size.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class PaneQueue
    {
        HashSet<IMaskRenderingSurface> surfaces;

        internal PaneQueue()
        {
            this.surfaces = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Picks the surface of least area whose mask bounds are at least minWidth by minHeight,
        /// removes it from the pool and returns it. It returns null when the pool is empty or
        /// nothing fits. On equal areas, the first surface in the set's enumeration order wins.
        /// </summary>
        internal IMaskRenderingSurface ListMethod(int minWidth, int minHeight)
        {
            if (this.surfaces.Count == 0)
            {
                return null;
            }

            int smallestArea = int.MaxValue;
            IMaskRenderingSurface bestSurface = null;
            int width, height;

            foreach (IMaskRenderingSurface surface in this.surfaces)
            {
                width = surface.MaskBounds.Width;
                height = surface.MaskBounds.Height;

                if ((width >= minWidth) && (height >= minHeight) && ((width * height) < smallestArea))
                {
                    bestSurface = surface;
                    smallestArea = width * height;
                }
            }

            if (bestSurface != null)
            {
                this.surfaces.Remove(bestSurface);
            }

            return bestSurface;
        }

        internal void DisconnectToolbar(IMaskRenderingSurface surface)
        {
            // The pool holds at most 8 surfaces, and extra ones are not kept. Adding a surface
            // that is already present changes nothing.
            if (this.surfaces.Count < 8)
            {
                this.surfaces.Add(surface);
            }
        }
    }
}
