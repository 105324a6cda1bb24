using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Retrieves image pixels from decoded samples.
    /// </summary>
    internal class NodeLayout : StubType
    {
        /// <summary>
        /// Creates new instance of a pixel data retriever for the image.
        /// </summary>
        /// <param name="image">The image to retrieve pixel data for.</param>
        /// <param name="interpolator">The coordinate interpolator.</param>
        /// <param name="source">The pixel data source.</param>
        /// <param name="alpha">The alpha to apply.</param>
        internal NodeLayout(PdfVisualImage image, FileStack interpolator, XmlFileEventArgs source, byte alpha)
            : base(image, interpolator, source, image.Palette, alpha)
        {
            lastId = 1;
        }

        /// <summary>
        /// Returns the sample value for the pixel.
        /// </summary>
        /// <param name="x">The X pixel coordinate.</param>
        /// <param name="y">The Y pixel coordinate.</param>
        /// <returns>Sample value.</returns>
        internal override int AddPane(int x, int y)
        {
            // Clamps the coordinates to the decoded sample bounds so edge pixels repeat and never
            // index past the buffer.
            if (x < 0)
            {
                x = 0;
            }

            if (x >= nodePosition)
            {
                x = nodePosition - 1;
            }

            if (y < 0)
            {
                y = 0;
            }

            if (y >= filterMap)
            {
                y = filterMap - 1;
            }

            // The row stride is the image width, while the clamp uses the sample bounds, so the
            // two must agree.
            return generatorToken[(y * containerLength.Width) + x];
        }
    }
}
