using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Retrieves ARGB image pixels.
    /// </summary>
    internal class ReferenceType : ActionLayout
    {
        /// <summary>
        /// Creates new instance of a pixel data retriever for the image.
        /// </summary>
        /// <param name="image">The image to retrieve pixel data for.</param>
        /// <param name="interpolator">The coordinate interpolator.</param>
        /// <param name="alpha">The alpha to apply.</param>
        internal ReferenceType(PdfVisualImage image, FileStack interpolator, byte alpha)
            : base(image, interpolator, alpha)
        {
            // Three bytes per pixel; this scales the byte position in AddPlugin.
            lastId = 3;
        }

        /// <summary>
        /// Returns pixel colors until they complete.
        /// </summary>
        /// <param name="colors">The color buffer.</param>
        /// <param name="offset">The color buffer offset.</param>
        /// <param name="x">The X pixel coordinate.</param>
        /// <param name="y">The Y pixel coordinate.</param>
        /// <param name="count">The number of pixels to retrieve.</param>
        internal override void AddPlugin(int[] colors, int offset, int x, int y, int count)
        {
            // Starts the interpolator at the span origin, shifted by the image offsets.
            reasonCount.InsertStream(x + pathEnabled, y + uriLength, count);

            byte[] strip = (containerLength.ImageStream as PdfImageStream).Strips[0];

            int width = containerLength.Width;
            int height = containerLength.Height;

            int position;

            do
            {
                int sourceX = 0;
                int sourceY = 0;

                // Source coordinates come back in 24.8 fixed point, so the shift by 8 drops the
                // fraction: 0x2A0 gives column 2.
                reasonCount.PublishAspect(ref sourceX, ref sourceY);

                int column = sourceX >> 8;
                int row = sourceY >> 8;

                if (column < 0)
                {
                    column = 0;
                }

                if (column >= width)
                {
                    column = width - 1;
                }

                if (row < 0)
                {
                    row = 0;
                }

                if (row >= height)
                {
                    row = height - 1;
                }

                // Rows are stored bottom-up, so row 0 reads the last stored row. With height 10,
                // width 4 and column 1, row 0 gives ((9*4)+1)*3 = 111.
                position = ((height - row - 1) * width + column) * lastId;

                // Packs ARGB as alpha, then the three stored bytes as red, green and blue.
                colors[offset] = ((nextGenerator << 24) + (strip[position] << 16) + (strip[position + 1] << 8) + strip[position + 2]);

                offset++;

                reasonCount = FileStack.CheckLine(reasonCount);
                count--;
            }
            while (count > 0);
        }
    }
}
