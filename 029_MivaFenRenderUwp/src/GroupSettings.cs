/*
 * Resamples a three-byte-per-pixel image for a span of output pixels with a separable filter
 * window read from the QuoteIcon weight table of cancelMap. Each mapped coordinate is shifted back
 * by half the window. Taps are then visited row by row and column by column, stepping through the
 * table by rootQuery and childUserData until the index reaches the table limit. Taps outside the
 * image repeat the edge texels. The weighted sum is normalised by the total weight, clamped to
 * bytes and packed with an alpha derived from activeLine.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Uwp {
    /// <summary>
    /// Bit field distortion image resolution base class function
    /// </summary>
    class GroupSettings : DeviceSettings {
        protected int uriList;
        protected int windowCollection;
        protected int generatorSet = 14;
        protected byte[] childWindow;
        /// <summary>
        /// Constructed instance
        /// </summary>
        /// <param name="image">PDF image resources</param>
        internal GroupSettings(PdfVisualImage image, CommandToken mapping, DriveStack filter, byte alpha)
            : base(image, mapping, filter, alpha) {
            containerLength = 3;
            uriList = image.Width;
            windowCollection = image.Height;
            childWindow = (image.ImageStream as PdfImageStream).Strips[0];
        }
        internal override void FreeReference(int[] buffer, int offset, int pixelX, int pixelY, int count) {
            nextOutput.AllocateTreeNode(pixelX + parentVersion, pixelY + parentVariable, count);
            int[] rgb = new int[3];
            int index = 0;
            //XFIXED types
            uint t = cancelMap.SearchMenuItem;
            // Table indices carry eight fractional bits, so the tap loops stop once an index
            // reaches SearchMenuItem shifted left by 8.
            int wx = (int)t << 8;
            int wxh = (int)t * windowLength >> 1;
            int way = (int)t * keywordsList >> 1;
            short[] xc = cancelMap.QuoteIcon;
            do {
                nextOutput.ReduceCommand(ref pixelX, ref pixelY);
                pixelX += dataDisposed - wxh;
                pixelY += handler - way;
                rgb[0] = rgb[1] = rgb[2] = 0x00002000; //Round up
                int y1 = pixelY >> 8;
                // The first tap's table index starts at the complement of the fractional position,
                // scaled by the step, which aligns the window to the sub-texel offset.
                int hy1 = ((0xFF - (pixelY & 0xFF)) * rootQuery) >> 8;
                int sum = 0;
                int x1 = pixelX >> 8;
                int hx1 = ((0xFF - (pixelX & 0xFF)) * childUserData) >> 8;
                int x1w, x, y, rx, ry;
                x = x1;
                y = y1;
                do {
                    ry = y;
                    if (ry < 0)
                        ry = 0;
                    else if (ry >= windowCollection)
                        ry = windowCollection - 1;
                    int yc = xc[hy1];
                    x1w = hx1;
                    do {
                        int c;
                        rx = x;
                        if (rx < 0)
                            rx = 0;
                        else if (rx >= uriList)
                            rx = uriList - 1;
                        index = ((((windowCollection - ry - 1) * uriList) + rx) * containerLength);
                        // Product of the row and column weights, rounded back to generatorSet (14)
                        // fractional bits.
                        c = ((yc * xc[x1w]) + 0x00002000) >> generatorSet;
                        rgb[0] += childWindow[index] * c;
                        rgb[1] += childWindow[index + 1] * c;
                        rgb[2] += childWindow[index + 2] * c;
                        sum += c;
                        x1w += childUserData;
                        ++x;
                    } while (x1w < wx);
                    hy1 += rootQuery;
                    if (hy1 >= wx)
                        break;
                    x = x1;
                    ++y;
                } while (true);
                // Dividing by the summed weights normalises the filter. Negative weights can push
                // results outside 0..255, hence the clamps that follow.
                rgb[0] /= sum;
                rgb[1] /= sum;
                rgb[2] /= sum;
                if (rgb[0] < 0) rgb[0] = 0;
                if (rgb[1] < 0) rgb[1] = 0;
                if (rgb[2] < 0) rgb[2] = 0;
                if (rgb[0] > 255) rgb[0] = 255;
                if (rgb[1] > 255) rgb[1] = 255;
                if (rgb[2] > 255) rgb[2] = 255;
                // Alpha is (255 * activeLine + 255) >> 8, so 255 stays 255 and 0 gives 0.
                buffer[offset] = ((255 * activeLine + 255) >> 8 << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                ++offset;
                nextOutput = CommandToken.FreePane(nextOutput);
            } while (--count > 0);
        }
    }
}
