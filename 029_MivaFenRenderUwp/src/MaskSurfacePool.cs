/*
 * Keeps up to eight idle mask rendering surfaces and hands out the best fit on request. Acquire
 * removes and returns the smallest pooled surface that meets the requested size, or null. Release
 * adds a surface back only while fewer than eight are held.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class MaskSurfacePool
    {
        /// <summary>
        /// Holds idle surfaces only: Acquire removes the surface it returns, and the set ignores a
        /// repeated Release of the same instance.
        /// </summary>
        private HashSet<IMaskRenderingSurface> surfaces;

        internal MaskSurfacePool()
        {
            this.surfaces = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Returns null when the pool is empty or no surface is large enough in both dimensions.
        /// </summary>
        internal IMaskRenderingSurface Acquire(int minWidth, int minHeight)
        {
            if (this.surfaces.Count == 0)
            {
                return null;
            }

            int smallestArea = int.MaxValue;
            IMaskRenderingSurface maskRenderingSurface = null;
            using (HashSet<IMaskRenderingSurface>.Enumerator enumerator = this.surfaces.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IMaskRenderingSurface item = enumerator.Current;
                    int width = item.MaskBounds.Width;
                    int height = item.MaskBounds.Height;
                    // Strict < keeps the first surface seen among equal areas, and set enumeration
                    // order is not defined. Example: for a 100x100 request, a 128x128 surface
                    // beats a 256x128 one.
                    if ((width >= minWidth) && (height >= minHeight) && ((width * height) < smallestArea))
                    {
                        maskRenderingSurface = item;
                        smallestArea = width * height;
                    }
                }
            }

            if (maskRenderingSurface != null)
            {
                this.surfaces.Remove(maskRenderingSurface);
            }

            return maskRenderingSurface;
        }

        /// <summary>
        /// Once eight surfaces are pooled, any further surface passed in is not kept.
        /// </summary>
        internal void Release(IMaskRenderingSurface surface)
        {
            if (this.surfaces.Count < 8)
            {
                this.surfaces.Add(surface);
            }
        }
    }
}
