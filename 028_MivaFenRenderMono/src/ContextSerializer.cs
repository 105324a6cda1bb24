/*
 * Reads one-byte-per-pixel samples from an image's first strip for a given column and row.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class ContextSerializer : ToolbarLayout
    {
        internal ContextSerializer(PdfVisualImage image, TeltanexConverter transform, byte alpha) : base(image, transform, image.Palette, alpha)
        {
            lockPosition = 1;
        }

        internal override int InsertPartition(int x, int y)
        {
            byte[] strips = ((PdfImageStream)pathInitialized.ImageStream).Strips[0];
            // Rows are laid out one after another with no padding; an index outside the strip,
            // including a negative one, yields 0 instead of throwing.
            int index = y * pathInitialized.Width + x;
            if (index < 0 || index >= strips.Length)
            {
                return 0;
            }
            return strips[index];
        }
    }
}
