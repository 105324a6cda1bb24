/*
 * Maps output pixels to palette colours by nearest-neighbour lookup. Each source position is
 * truncated to a whole pixel, clamped to the image, mirrored vertically and passed to CloseSymbol.
 * The resulting palette entry is packed as ARGB.
 */
namespace SeldaZo
{
    using MivaFen.Content;
    using MivaFen.Core;

    internal class Directory : TemplateType
    {
        private byte[] palette;
        internal Directory(PdfVisualImage image, DomainDesigner designer, byte[] palette, byte alpha) : base(image, designer, alpha)
        {
            messageCache = 1;
            this.palette = palette;
        }

        /// <summary>
        /// Always returns index 0 here; a subclass must override it to read real samples.
        /// </summary>
        internal virtual int CloseSymbol(int x, int y)
        {
            return 0;
        }

        internal override void FormatSelection(int[] pixels, int offset, int x, int y, int count)
        {
            keywordsEnabled.DetachTextFile(x + cancelCollection, y + nextCancel, count);
            int width = rootOptions.Width;
            int height = rootOptions.Height;
            do
            {
                int sourceX = 0;
                int sourceY = 0;
                int index;
                // The position is reset for every pixel and filled by RebuildGroup in 8.8 fixed
                // point, so >> 8 drops the fraction.
                keywordsEnabled.RebuildGroup(ref sourceX, ref sourceY);
                int column = sourceX >> 8;
                int row = sourceY >> 8;
                // Positions outside the image are clamped to the nearest edge pixel rather than
                // skipped.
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

                index = CloseSymbol(column, rootOptions.Height - row - 1);
                // Palette byte 3 becomes alpha in the top byte, and bytes 0, 1 and 2 follow in
                // descending bit order.
                pixels[offset] = (palette[(index * 4) + 3] << 24) + (palette[(index * 4) + 0] << 16) + (palette[(index * 4) + 1] << 8) +
                         palette[(index * 4) + 2];
                offset++;
                keywordsEnabled = DomainDesigner.ProcessBookmark(keywordsEnabled);
                count--;
            } while (count > 0);
        }
    }
}
