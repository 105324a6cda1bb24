/*
 * Pools mask rendering surfaces for reuse: AttachDevice holds up to eight, and CheckClient removes
 * and returns the smallest-area surface at least as large as the requested size, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    class NodeList
    {
        HashSet<IMaskRenderingSurface> surfaces;

        internal NodeList()
        {
            this.surfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface CheckClient(int width, int height)
        {
            IMaskRenderingSurface result = null;

            if (this.surfaces.Count == 0)
            {
                return result;
            }

            // Example: for a 10x10 request, a 20x10 surface (area 200) beats a 30x30 one (900),
            // while a 5x40 surface fails the width test.
            int minArea = int.MaxValue;
            int surfaceWidth;
            int surfaceHeight;

            foreach (IMaskRenderingSurface surface in this.surfaces)
            {
                surfaceWidth = surface.MaskBounds.Width;
                surfaceHeight = surface.MaskBounds.Height;

                if (surfaceWidth >= width && surfaceHeight >= height)
                {
                    // On equal areas, the surface enumerated first wins.
                    if (surfaceWidth * surfaceHeight < minArea)
                    {
                        result = surface;
                        minArea = (surfaceWidth * surfaceHeight);
                    }
                }
            }

            if (result != null)
            {
                // Removing the surface means it is not handed out again until it is reattached.
                bool removed = this.surfaces.Remove(result);
            }

            return result;
        }

        internal void AttachDevice(IMaskRenderingSurface surface)
        {
            // Surfaces attached past eight are silently dropped.
            if (this.surfaces.Count < 8)
            {
                this.surfaces.Add(surface);
            }
        }
    }
}
