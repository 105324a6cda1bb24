/*
 * Keeps a small pool of mask surfaces for reuse: SortAddin puts a surface into the pool, and
 * SearchEditor takes out the smallest one big enough for a requested size.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo {
    internal class MenuItemOptions {
        HashSet<IMaskRenderingSurface> logPosition;
        internal MenuItemOptions() {
            logPosition = new HashSet<IMaskRenderingSurface>();
        }
        /// <summary>
        /// Picks the fitting surface with the least area and removes it from the pool. For a 10x10
        /// request with 20x20 (400) and 12x15 (180) pooled, it returns 12x15; it returns null when
        /// the pool is empty or nothing fits.
        /// </summary>
        internal IMaskRenderingSurface SearchEditor(int width, int height) {
            if (this.logPosition.Count == 0) {
                return null;
            }
            int smallestArea = int.MaxValue;
            IMaskRenderingSurface best = null;
            int surfaceWidth, surfaceHeight;
            using (HashSet<IMaskRenderingSurface>.Enumerator enumerator = this.logPosition.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    IMaskRenderingSurface surface = enumerator.Current;
                    surfaceWidth = surface.MaskBounds.Width;
                    surfaceHeight = surface.MaskBounds.Height;
                    // The strict less-than keeps the first surface found among equal areas, so the
                    // set's enumeration order decides which one wins.
                    if (surfaceWidth >= width && surfaceHeight >= height && surfaceWidth * surfaceHeight < smallestArea) {
                        best = surface;
                        smallestArea = surfaceWidth * surfaceHeight;
                    }
                }
            }
            if (best != null) {
                this.logPosition.Remove(best);
            }
            return best;
        }
        internal void SortAddin(IMaskRenderingSurface surface) {
            // The pool holds at most eight surfaces; extra ones are dropped, and adding a surface
            // already in the set leaves it unchanged.
            if (this.logPosition.Count < 8) {
                this.logPosition.Add(surface);
            }
        }
    }
}
