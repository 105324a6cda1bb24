/*
 * Returns the byte stored for a source pixel in a buffer kept by the base class. The coordinates
 * are first clamped into the image, so reads past an edge repeat the edge pixel.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class ComponentOptions : SelectionManager
    {
        internal ComponentOptions(PdfVisualImage image, NodeInfo interpolator, NodeLayout filterLayout, Byte opacity) : base(image, interpolator, filterLayout, image.Palette, opacity)
        {
            keywordsCollection = 1;
        }

        // getPixel method for source image
        internal override int HideDockingPane(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (x >= propStoreInitialized)
                x = propStoreInitialized - 1;
            if (y < 0)
                y = 0;
            if (y >= dataCache)
                y = dataCache - 1;

            // Computed in long so that a large row times the width cannot overflow int before the
            // bounds check.
            long offset = (long)y * lastWrapper.Width + x;
            // A missing buffer or an index past its end yields 0 instead of throwing.
            if (sessionHandle == null || offset < 0 || offset >= sessionHandle.Length)
                return 0;
            return sessionHandle[offset];
        }
    }
}
