/*
 * Supplies the image's own palette to the windowed palette sampler and overrides the index lookup
 * to read one byte per pixel with clamping.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class SolutionAttribute : DirectoryEditor
    {
        internal SolutionAttribute(PdfVisualImage image, FormHelper transform, StreamCollection filter, byte alpha)
            : base(image, transform, filter, image.Palette, alpha)
        {
            lastColor = 1;
        }

        /// <summary>
        /// Clamps both coordinates to the image, so window taps past an edge reuse border indices;
        /// y arrives already flipped.
        /// </summary>
        internal override int EditFile(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }

            if (x >= valuesHandle)
            {
                x = valuesHandle - 1;
            }

            if (y < 0)
            {
                y = 0;
            }

            if (y >= optionsAvailable)
            {
                y = optionsAvailable - 1;
            }

            // One byte per pixel with the image width as stride, so indices range 0..255 and the
            // palette needs at most 256 four-byte entries.
            return lastOutput[(y * keywordsID.Width) + x];
        }
    }
}
