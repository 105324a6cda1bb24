using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Retrieves 8-bit indexed image pixels.
    /// </summary>
    internal class DiskToken : NetworkScope
    {
        /// <summary>
        /// Creates new instance of a pixel data retriever for the image.
        /// </summary>
        /// <param name="image">The image to retrieve pixel data for.</param>
        /// <param name="interpolator">The coordinate interpolator.</param>
        /// <param name="alpha">The alpha to apply.</param>
        internal DiskToken(PdfVisualImage image, FileStack interpolator, byte alpha)
            : base(image, interpolator, image.Palette, alpha)
        {
            lastId = 1;
        }

        /// <summary>
        /// Returns index value for the pixel.
        /// </summary>
        /// <param name="x">The X pixel coordinate.</param>
        /// <param name="y">The Y pixel coordinate.</param>
        /// <returns>Index value.</returns>
        internal override int AddPane(int x, int y)
        {
            // Reads one byte per pixel from the first strip, with a row stride equal to the image
            // width and no padding. Coordinates are not clamped, so they must already lie inside
            // the image.
            return (containerLength.ImageStream as PdfImageStream).Strips[0][y * containerLength.Width + x];
        }
    }
}
