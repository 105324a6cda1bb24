/*
 * Keeps a small pool of mask rendering surfaces for reuse. OrderImage puts a surface into the
 * pool, and EditConnection takes out the smallest-area surface that is at least the requested
 * width and height. A taken surface leaves the pool until it is passed to OrderImage again, so it
 * cannot be handed out twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Rendering.RenderingSurfaces;



namespace MivaFen.Render.Xamarin.iOS
{
    class PathLoader
    {
        internal PathLoader()
        {
            availableMasks = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface EditConnection(int minWidth, int minHeight)
        {
            if (this.availableMasks.Count == 0)
            {
                return null;
            }

            // Starting at int.MaxValue lets any fitting surface win. For a 60x40 request, a 100x50
            // surface (area 5000) beats an 80x80 one (area 6400).
            int surfaceSquaredError = int.MaxValue;
            IMaskRenderingSurface surfaceToReturn = null;

            int maskSquere, maskWidth, maskHeight;
            foreach (IMaskRenderingSurface mask in this.availableMasks)
            {
                maskWidth = mask.MaskBounds.Width;
                maskHeight = mask.MaskBounds.Height;

                if (maskWidth >= minWidth && maskHeight >= minHeight)
                {
                    maskSquere = maskWidth * maskHeight;
                    // Because the comparison is strict, on equal areas the surface met first in
                    // set order is kept.
                    if (maskSquere < surfaceSquaredError)
                    {
                        surfaceToReturn = mask;
                        surfaceSquaredError = maskSquere;
                    }
                }
            }

            if (surfaceToReturn != null)
            {
                this.availableMasks.Remove(surfaceToReturn);
            }

            return surfaceToReturn;
        }

        internal void OrderImage(IMaskRenderingSurface mask)
        {
            // Once eight surfaces are held, further ones are not stored. Adding a surface already
            // in the set has no effect.
            if (this.availableMasks.Count < 8)
            {
                this.availableMasks.Add(mask);
            }
        }

        HashSet<IMaskRenderingSurface> availableMasks;
    }
}
