/*
 * Keeps a small pool of mask rendering surfaces for reuse: CopyMenu puts a surface into the pool,
 * and ReplaceDisk takes out the smallest one that fits.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac {
    using System.Collections.Generic;

    internal class DatabaseTree {
        private HashSet<IMaskRenderingSurface> surfaces;

        internal DatabaseTree() {
            surfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface ReplaceDisk(int minWidth, int minHeight) {
            if (this.surfaces.Count == 0) {
                return null;
            }

            int smallestArea = int.MaxValue;
            IMaskRenderingSurface bestSurface = null;
            foreach (IMaskRenderingSurface surface in this.surfaces) {
                int width = surface.MaskBounds.Width;
                int height = surface.MaskBounds.Height;
                // Keeps the fitting surface with least area, e.g. for 100x50, 120x60 (7200) beats
                // 200x100 (20000).
                if (width >= minWidth && height >= minHeight && width * height < smallestArea) {
                    bestSurface = surface;
                    smallestArea = width * height;
                }
            }

            if (bestSurface != null) {
                // A fitting surface is removed so it is not handed out twice; null comes back when
                // none fits.
                this.surfaces.Remove(bestSurface);
            }

            return bestSurface;
        }

        internal void CopyMenu(IMaskRenderingSurface surface) {
            // The pool holds at most eight surfaces; extra ones are not kept.
            if (this.surfaces.Count < 8) {
                this.surfaces.Add(surface);
            }
        }
    }
}
