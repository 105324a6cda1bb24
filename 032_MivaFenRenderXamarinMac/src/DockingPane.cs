/*
 * Keeps a small pool of mask rendering surfaces for reuse. QuoteMethod takes out the pooled
 * surface with the smallest mask area that fits the requested size, and ChangePackage puts
 * surfaces back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class DockingPane
    {
        HashSet<IMaskRenderingSurface> surfacePool;
        
		internal DockingPane()
        {
            surfacePool = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface QuoteMethod(int minWidth, int minHeight)
        {
            if (this.surfacePool.Count == 0)
            {
                return null;
            }

            int smallestArea = int.MaxValue;
            IMaskRenderingSurface renderingSurface = null;

            foreach (IMaskRenderingSurface current in this.surfacePool)
            {
                int width = current.MaskBounds.Width;
                int height = current.MaskBounds.Height;

                // Strict less-than keeps the first match on equal areas; for a 5x5 request, a
                // 10x10 surface (area 100) beats a 5x30 one (area 150).
                if (width >= minWidth && height >= minHeight && width * height < smallestArea)
                {
                    renderingSurface = current;
                    smallestArea = width * height;                              
                }
            }

            if (renderingSurface != null)
            {
                // Removing it keeps the same surface from being handed out twice.
                bool removed = this.surfacePool.Remove(renderingSurface);
            }

            return renderingSurface;
        }

        internal void ChangePackage(IMaskRenderingSurface surface)
        {
            // Once eight are pooled, further surfaces are not kept, and adding a surface already
            // pooled changes nothing.
            if (this.surfacePool.Count < 8)
            {
                this.surfacePool.Add(surface);
            }
        }
    }
}
