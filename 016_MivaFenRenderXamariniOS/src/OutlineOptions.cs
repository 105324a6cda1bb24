/*
 * Pools mask rendering surfaces for reuse: DisposeImage returns a surface to the pool, and
 * QuoteComponent takes out the smallest one that fits.
 */
#region

using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace MivaFen.Render.Xamarin.iOS
{
    internal class OutlineOptions
    {
        private readonly HashSet<IMaskRenderingSurface> surfaces;

        internal OutlineOptions()
        {
            surfaces = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface QuoteComponent(int minWidth, int minHeight)
        {
            if (this.surfaces.Count == 0)
            {
                return null;
            }

            var smallestArea = int.MaxValue;
            IMaskRenderingSurface bestMatch = null;

            int width,
                height;

            foreach (var renderingSurface in this.surfaces)
            {
                width = renderingSurface.MaskBounds.Width;
                height = renderingSurface.MaskBounds.Height;

                // Strict less-than keeps the first equal-area match found; e.g. for a 10x10
                // request, 12x12 (area 144) beats 20x10 (area 200).
                if (width >= minWidth && height >= minHeight && width*height < smallestArea)
                {
                    bestMatch = renderingSurface;
                    smallestArea = width*height;
                }
            }

            if (bestMatch != null)
            {
                // The caller holds the surface until it returns through DisposeImage.
                this.surfaces.Remove(bestMatch);
            }

            return bestMatch;
        }

        internal void DisposeImage(IMaskRenderingSurface surface)
        {
            // Past eight held surfaces the returned one isn't kept; re-adding a held surface
            // changes nothing.
            if (this.surfaces.Count < 8)
            {
                this.surfaces.Add(surface);
            }
        }
    }
}
