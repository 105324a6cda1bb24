/*
 * Keeps up to eight mask surfaces for reuse. EditComponent takes out the smallest pooled surface
 * whose mask bounds cover the requested size, and ClearPlugin puts one back only while fewer than
 * eight are held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    class ActivatorTree
    {
        HashSet<IMaskRenderingSurface> genericCopy;

        internal ActivatorTree()
        {
            genericCopy = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface EditComponent(int width, int height)
        {
            if (genericCopy.Count == 0)
                return null;
            int area = int.MaxValue;
            IMaskRenderingSurface result = null;
            foreach (IMaskRenderingSurface bitmap in genericCopy)
            {
                int w = bitmap.MaskBounds.Width;
                int h = bitmap.MaskBounds.Height;
                // Best fit by area. For a 10x10 request, a pooled 12x12 surface (144) beats a
                // 20x10 one (200), and an 8x20 one is skipped. On equal areas the first one found
                // is kept.
                if (w >= width && h >= height && w * h < area)
                {
                    result = bitmap;
                    area = w * h;
                }
            }
            if (result != null)
                genericCopy.Remove(result);

            return result;
        }

        internal void ClearPlugin(IMaskRenderingSurface bmp)
        {
            if (genericCopy.Count < 8)
                genericCopy.Add(bmp);
        }
    }
}
