/*
 * Pools up to eight mask surfaces: AttachNode puts surfaces in, and ShowVector takes out the
 * smallest one that meets a minimum width and height.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ToolbarConverter
    {
        private HashSet<IMaskRenderingSurface> maskSurfaces;

        internal ToolbarConverter()
        {
            this.maskSurfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface ShowVector(int minWidth, int minHeight)
        {
            if (this.maskSurfaces.Count == 0)
            {
                return null;
            }

            // Starting at int.MaxValue lets the first fitting surface win; with fitting 100x50
            // then 60x60, 3600 < 5000 replaces it, and equal areas keep the earlier one.
            int bitmapPixelsCount = int.MaxValue;
            IMaskRenderingSurface resultSurface = null;

            foreach (IMaskRenderingSurface bitmap in this.maskSurfaces)
            {
                IMaskRenderingSurface subj = bitmap;

                int bitmapWidth = subj.MaskBounds.Width;
                int bitmapHeight = subj.MaskBounds.Height;

                if (bitmapWidth >= minWidth &&
                    bitmapHeight >= minHeight &&
                    bitmapWidth * bitmapHeight < bitmapPixelsCount)
                {
                    resultSurface = subj;

                    bitmapPixelsCount = bitmapWidth * bitmapHeight;
                }
            }

            if (resultSurface != null)
            {
                // The chosen surface leaves the pool, so it goes back only through AttachNode.
                this.maskSurfaces.Remove(resultSurface);
            }

            return resultSurface;
        }

        internal void AttachNode(IMaskRenderingSurface surface)
        {
            // When eight are held, a new surface is not kept; the set also ignores duplicates.
            if (this.maskSurfaces.Count < 8)
            {
                this.maskSurfaces.Add(surface);
            }
        }
    }
}
