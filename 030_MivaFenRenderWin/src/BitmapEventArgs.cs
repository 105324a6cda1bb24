/*
 * Pools up to eight mask rendering surfaces for reuse. SelectConnection puts a surface into the
 * pool, and DeleteControl removes and returns the smallest-area surface whose mask bounds cover
 * the requested width and height, or null when the pool is empty or nothing fits.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class BitmapEventArgs
    {
        private HashSet<IMaskRenderingSurface> surfaces;

        internal BitmapEventArgs()
        {
            surfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface DeleteControl(int width, int height)
        {
            if (this.surfaces.Count == 0)
            {
                return null;
            }

            var smallestArea = int.MaxValue;
            IMaskRenderingSurface best = null;

            foreach (var surface in this.surfaces)
            {
                var surfaceWidth = surface.MaskBounds.Width;
                var surfaceHeight = surface.MaskBounds.Height;

                // For a 100 by 50 request, 120 by 60 (area 7200) beats 200 by 50 (area 10000);
                // equal areas keep the first one enumerated.
                if (surfaceWidth >= width && surfaceHeight >= height)
                {
                    if (surfaceWidth * surfaceHeight < smallestArea)
                    {
                        best = surface;
                        smallestArea = surfaceWidth * surfaceHeight;
                    }
                }
            }

            if (best != null)
            {
                this.surfaces.Remove(best);
            }

            return best;
        }

        internal void SelectConnection(IMaskRenderingSurface surface)
        {
            // A full pool drops the surface, and the set ignores a surface it already holds.
            if (this.surfaces.Count < 8)
            {
                this.surfaces.Add(surface);
            }
        }
    }
}
