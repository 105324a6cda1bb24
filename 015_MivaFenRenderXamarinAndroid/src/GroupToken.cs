/*
 * Pools mask rendering surfaces for reuse. ListMethod removes and returns the smallest pooled
 * surface whose mask bounds cover the requested size, and UpdateWindow puts a surface back,
 * keeping at most eight.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal class GroupToken
    {

        private HashSet<IMaskRenderingSurface> pool;
        internal GroupToken()
        {
            pool = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface ListMethod(int minWidth, int minHeight)
        {
            if (pool.Count == 0)
            {
                return null;
            }

            // Starts at int.MaxValue so the first fitting surface always wins.
            int minArea = int.MaxValue;
            IMaskRenderingSurface bestFit = null;

            int w, h;

            foreach (var s in pool)
            {
                w = s.MaskBounds.Width;
                h = s.MaskBounds.Height;

                // Strict comparison keeps the earlier-seen surface on equal areas, e.g. 10x10 and
                // 20x5 both give 100.
                if (w >= minWidth && h >= minHeight && w * h < minArea)
                {
                    bestFit = s;
                    minArea = w * h;
                }
            }

            if (bestFit != null)
            {
                // Removed so the same surface isn't handed out twice.
                pool.Remove(bestFit);
            }

            return bestFit;
        }

        internal void UpdateWindow(IMaskRenderingSurface mask)
        {
            // Past eight, returned surfaces are dropped. Adding one already held changes nothing.
            if (pool.Count < 8)
            {
                pool.Add(mask);
            }
        }

    }
}
