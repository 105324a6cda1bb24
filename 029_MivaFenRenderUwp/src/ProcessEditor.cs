/*
 * Bilinearly samples a paletted image for a span of output pixels and delegates texel lookup to
 * the virtual BatchBuildForm. Each of the four neighbours is clamped to the image, converted to a
 * bottom-up row and mapped to a palette index. The four bytes of that palette entry are blended
 * with the same fraction weights BuilderResolver uses. The fourth palette byte becomes alpha after
 * scaling by activeLine, and the mapping token advances through FreePane after each pixel.
 */
using MivaFen.Content;
namespace MivaFen.Render.Uwp {
    /// <summary>
    /// Palette and alpha background texture distortion UV mapping base class
    /// </summary>
    class ProcessEditor : TeltanexSet {
        /// <summary>
        /// Four bytes per entry, read at 4 * c for the index c returned by BatchBuildForm.
        /// </summary>
        private byte[] palette;
        /// <summary>
        /// Constructed instance
        /// </summary>
        /// <param name="image">PDF image resources</param>
        internal ProcessEditor(PdfVisualImage image, CommandToken mapping, byte[] palette, byte alpha)
            : base(image, mapping, alpha) {
            containerLength = 1; this.palette = palette;
        }
        /// <summary>
        /// Constructed the function to sample distortion reference
        /// </summary>
        /// <param name="x">Reference point</param>
        /// <param name="y">Reference coordinates</param>
        internal virtual int BatchBuildForm(int x, int y) {
            // With this default every texel resolves to palette entry 0; PageHelper overrides it
            // to read indices from the image strip.
            return 0;
        }
        internal override void FreeReference(int[] buffer, int offset, int pixelX, int pixelY, int count) {
            nextOutput.AllocateTreeNode(pixelX + parentVersion, pixelY + parentVariable, count);
            int pw = pathHeader.Width, ph = pathHeader.Height;
            //Pixel "color" value
            int[] argb = new int[4];
            do {
                int hy, y, hx, x, x1, hx1;
                int c;
                x = 0;
                y = 0;
                nextOutput.ReduceCommand(ref x, ref y);
                x -= dataDisposed;
                y -= handler;
                hx = x >> 8;
                hy = y >> 8;
                argb[0] = argb[1] = argb[2] = argb[3] = 0x00008000; //Round up
                x &= 0xFF;
                y &= 0xFF;
                x1 = hx;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                var y1 = hy;
                if (y1 < 0)
                    y1 = 0;
                if (y1 >= ph)
                    y1 = ph - 1;
                // Unlike OptionsList, columns and rows are clamped before the lookup, so an
                // override receives in-range coordinates.
                c = BatchBuildForm(x1, pathHeader.Height - y1 - 1);
                // Weights follow the fractional position: for x = 5 and y = 0, the left texel gets
                // (rootNames - 5) * rootNames and the right one 5 * rootNames.
                hx1 = (rootNames - x) * (rootNames - y);
                argb[0] += hx1 * palette[4 * c];
                argb[1] += hx1 * palette[4 * c + 1];
                argb[2] += hx1 * palette[4 * c + 2];
                argb[3] += hx1 * palette[4 * c + 3];
                x1 = hx + 1;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                c = BatchBuildForm(x1, pathHeader.Height - y1 - 1);
                hx1 = x * (rootNames - y);
                argb[0] += hx1 * palette[4 * c];
                argb[1] += hx1 * palette[4 * c + 1];
                argb[2] += hx1 * palette[4 * c + 2];
                argb[3] += hx1 * palette[4 * c + 3];
                x1 = hx;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                y1 = hy + 1;
                if (y1 < 0)
                    y1 = 0;
                if (y1 >= ph)
                    y1 = ph - 1;
                c = BatchBuildForm(x1, pathHeader.Height - y1 - 1);
                hx1 = (rootNames - x) * y;
                argb[0] += hx1 * palette[4 * c];
                argb[1] += hx1 * palette[4 * c + 1];
                argb[2] += hx1 * palette[4 * c + 2];
                argb[3] += hx1 * palette[4 * c + 3];
                x1 = hx + 1;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                c = BatchBuildForm(x1, pathHeader.Height - y1 - 1);
                hx1 = x * y;
                argb[0] += hx1 * palette[4 * c];
                argb[1] += hx1 * palette[4 * c + 1];
                argb[2] += hx1 * palette[4 * c + 2];
                argb[3] += hx1 * palette[4 * c + 3];
                // Alpha is (255 + a * activeLine) >> 8 after a is reduced by >> 16, so a = 255
                // with activeLine 255 gives 255.
                buffer[offset] = ((((255 + ((argb[3] >> 16) * activeLine)) >> 8) << 24) + ((argb[0] >> 16) << 16) + ((argb[1] >> 16) << 8) + (argb[2] >> 16));
                ++offset;
                nextOutput = CommandToken.FreePane(nextOutput);
            } while (--count > 0);
        }
    }
}
