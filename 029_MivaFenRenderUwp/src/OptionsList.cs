/*
 * Resamples a paletted image for a span of output pixels with the same windowed filter as
 * GroupSettings, but reads four palette bytes per tap. Texel lookup goes through the virtual
 * BatchBuildForm, which turns a column and a bottom-up row into a palette index. The base version
 * returns 0, so every tap then uses the first palette entry. The four weighted sums are normalised
 * by the total weight and clamped to bytes. The fourth sum is then scaled by activeLine to form
 * the output alpha.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Uwp {
    /// <summary>
    /// Distortion UV mapping base class
    /// </summary>
    class OptionsList : DeviceSettings {
        protected int generatorSet = 14;
        protected byte[] childWindow;
        protected int uriList;
        protected int windowCollection;
        protected byte[] childValues;
        /// <summary>
        /// Constructed instance
        /// </summary>
        /// <param name="image">PDF image resources</param>
        internal OptionsList(PdfVisualImage image, CommandToken mapping, DriveStack filter, byte[] palette, byte alpha)
            : base(image, mapping, filter, alpha) {
            containerLength = 1;
            // childValues holds four bytes per palette entry, read at index * 4.
            childValues = palette;
            uriList = image.Width;
            windowCollection = image.Height;
            childWindow = (image.ImageStream as PdfImageStream).Strips[0];
        }
        /// <summary>
        /// Constructed the function to sample distortion reference
        /// </summary>
        /// <param name="x">Reference point coordinates</param>
        /// <param name="y">Reference coordinates faults</param>
        internal virtual int BatchBuildForm(int x, int y) {
            return 0;
        }
        /// <summary>
        /// Bit field distortion UV mapping operation
        /// </summary>
        internal virtual void ExitBookmark(int x, int y, int width, int height, byte[] data) {
        }
        internal override void FreeReference(int[] buffer, int offset, int pixelX, int pixelY, int count) {
            nextOutput.AllocateTreeNode(pixelX + parentVersion, pixelY + parentVariable, count);
            int[] argb = new int[4];
            int index = 0;
            //XFIXED types
            uint r = cancelMap.SearchMenuItem;
            int wx = (int)r << 8;
            int wxh = (int)r * windowLength >> 1;
            int way = (int)r * keywordsList >> 1;
            short[] xc = cancelMap.QuoteIcon;
            do {
                nextOutput.ReduceCommand(ref pixelX, ref pixelY);
                pixelX += dataDisposed - wxh;
                pixelY += handler - way;
                argb[0] = argb[1] = argb[2] = argb[3] = 0x00002000; //Round up
                int y1 = pixelY >> 8;
                int hy1 = ((0xFF - (pixelY & 0xFF)) * rootQuery) >> 8;
                int sum = 0;
                int x1 = pixelX >> 8;
                int hx1 = ((0xFF - (pixelX & 0xFF)) * childUserData) >> 8;
                int x1w;
                // Coordinates reach BatchBuildForm unclamped here, so an override can receive
                // columns or rows outside the image. Rows are flipped to windowCollection - y - 1.
                index = BatchBuildForm(x1, windowCollection - y1 - 1);
                int x = x1, y = y1;
                while (true) {
                    int yc = xc[hy1];
                    x1w = hx1;
                    while (true) {
                        int c;
                        // The tap weight is the product of the row and column table entries,
                        // rounded to 14 fractional bits.
                        c = ((yc * xc[x1w]) + 0x00002000) >> generatorSet;
                        argb[0] += childValues[index * 4] * c;
                        argb[1] += childValues[index * 4 + 1] * c;
                        argb[2] += childValues[index * 4 + 2] * c;
                        argb[3] += childValues[index * 4 + 3] * c;
                        sum += c;
                        x1w += childUserData;
                        // The next index is fetched only when another column follows, so no lookup
                        // happens after the last tap of a row.
                        if (x1w >= wx)
                            break;
                        ++x;
                        index = BatchBuildForm(x, windowCollection - y - 1);
                    }
                    hy1 += rootQuery;
                    if (hy1 >= wx)
                        break;
                    // Each new row restarts at the first column x1 and fetches its index before
                    // the inner loop.
                    x = x1;
                    ++y;
                    index = BatchBuildForm(x, windowCollection - y - 1);
                }
                argb[0] /= sum;
                argb[1] /= sum;
                argb[2] /= sum;
                argb[3] /= sum;
                if (argb[0] < 0) argb[0] = 0;
                if (argb[1] < 0) argb[1] = 0;
                if (argb[2] < 0) argb[2] = 0;
                if (argb[3] < 0) argb[3] = 0;
                if (argb[3] > 255) argb[3] = 255;
                // Alpha is clamped before scaling, e.g. 255 with activeLine 128 gives (32640 +
                // 255) >> 8 = 128.
                argb[3] = (argb[3] * activeLine + 255) >> 8;
                if (argb[0] > 255) argb[0] = 255;
                if (argb[1] > 255) argb[1] = 255;
                if (argb[2] > 255) argb[2] = 255;
                buffer[offset] = (argb[3] << 24) + (argb[0] << 16) + (argb[1] << 8) + argb[2];
                ++offset;
                nextOutput = CommandToken.FreePane(nextOutput);
            } while (--count > 0);
        }
    }
}
