/*
 * Keeps a small pool of mask rendering surfaces for reuse: DisposeStore removes and returns the
 * smallest-area surface whose bounds fit the requested size, or null, and CleanOptions returns a
 * surface to the pool while it holds fewer than eight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class PluginManager
    {
	   HashSet<IMaskRenderingSurface> maskSurfaces;

        internal PluginManager()
        {
            this.maskSurfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface DisposeStore(int minWidth, int minHeight)
        {
            if (this.maskSurfaces.Count == 0)
            {
                return null;
            }

            // Smallest area seen so far. For a 100x50 request, 120x60 (area 7200) beats 200x50
            // (area 10000).
            var lLastIndex = int.MaxValue;
            IMaskRenderingSurface lMaskRenderingSurface = null;
            int lWidth;
            int lHeight;

            foreach (var item in this.maskSurfaces)
            {
                var lMaskBounds = item.MaskBounds;

                lWidth = lMaskBounds.Width;
                lHeight = lMaskBounds.Height;

                if (lWidth >= minWidth)
                {
                    if (lHeight >= minHeight)
                    {
                        // Strict comparison keeps the first enumerated surface on equal areas.
                        if (lWidth * lHeight < lLastIndex)
                        {
                            lMaskRenderingSurface = item;
                            lLastIndex = lWidth * lHeight;
                        }
                    }
                }
            }

            if (lMaskRenderingSurface != null)
            {
                this.maskSurfaces.Remove(lMaskRenderingSurface);
            }

            return lMaskRenderingSurface;
        }

        internal void CleanOptions(IMaskRenderingSurface surface)
        {
            // Past the cap, the surface is not kept.
            if (this.maskSurfaces.Count < 8)
            {
                this.maskSurfaces.Add(surface);
            }
        }
    }
}
