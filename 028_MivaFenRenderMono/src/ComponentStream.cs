/*
 * Fetches one byte per source pixel from the first strip of the image stream, indexed row-major by
 * the image width. A missing strip or an index outside it gives 0.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class ComponentStream : IconSettings
    {
        internal ComponentStream(PdfVisualImage image, NodeInfo interpolator, Byte opacity) : base(image, interpolator, image.Palette, opacity)
        {
            keywordsCollection = 1;
        }

        // getPixel method for source image
        internal override int HideDockingPane(int x, int y)
        {
            Byte[] buffer = ((PdfImageStream)lastWrapper.ImageStream).Strips[0];
            // Long arithmetic keeps y times width from overflowing.
            long offset = (long)y * lastWrapper.Width + x;
            if (buffer == null || offset < 0 || offset >= buffer.Length)
                return 0;
            return buffer[offset];
        }
    }
}
