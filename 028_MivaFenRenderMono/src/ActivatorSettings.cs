/*
 * Keeps a small pool of mask rendering surfaces for reuse. AllocateControl hands out the smallest
 * pooled surface whose mask bounds meet the requested width and height, and removes it from the
 * pool. BuildMemory puts a surface back while fewer than eight are pooled.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using System.Linq;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ActivatorSettings
    {
        /// <summary>
        /// Because this is a set, adding a surface that is already pooled has no effect.
        /// </summary>
        private HashSet<IMaskRenderingSurface> surfaces;
        private const int MaxPooledSurfaces = 8;

        internal ActivatorSettings()
        {
            this.surfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface AllocateControl(int minWidth, int minHeight)
        {
            // An empty pool returns null, as does a pool where no surface is large enough.
            if (this.surfaces.Count == 0)
            {
                return null;
            }

            int smallestArea = int.MaxValue;
            IMaskRenderingSurface result = null;
            foreach (IMaskRenderingSurface surface in this.surfaces)
            {
                int width = surface.MaskBounds.Width;
                int height = surface.MaskBounds.Height;

                // Strict less-than keeps the first of equal areas met in the set's unordered
                // enumeration. For example, pooled 100x50 (area 5000) and 64x64 (area 4096) both
                // fit a 60x40 request, and 64x64 wins.
                if (width >= minWidth && height >= minHeight && width * height < smallestArea)
                {
                    result = surface;
                    smallestArea = width * height;
                }
            }

            if (result != null)
            {
                this.surfaces.Remove(result);
            }

            return result;
        }

        internal void BuildMemory(IMaskRenderingSurface surface)
        {
            // When the pool is full, the surface is simply not kept.
            if (this.surfaces.Count < ActivatorSettings.MaxPooledSurfaces)
            {
                this.surfaces.Add(surface);
            }
        }
    }
}
