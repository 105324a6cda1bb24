/*
 * Base sampler for indexed-colour images. HideTeltanex walks a span of pixels along the MenuTree
 * stepper, turns each fixed-point position into a clamped, vertically flipped pixel, and asks
 * ResolveAspect (overridden by subclasses) for a colour index. It then looks that index up in a
 * palette with four bytes per entry.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class DatabaseEventArgs : LineTree
    {
        private byte[] palette;

        internal DatabaseEventArgs(PdfVisualImage AImage, MenuTree APath, byte[] AColorPalette, byte AAlpha)
            : base(AImage, APath, AAlpha)
        {
            sessionMap = 1;
            palette = AColorPalette;
        }

        /// <summary>
        /// The base returns index 0 for every pixel.
        /// </summary>
        internal virtual int ResolveAspect(int AColumn, int ALine)
        {
            return 0;
        }

        /// <summary>
        /// Fills ALength entries of ABits starting at i. The do-while writes at least one entry
        /// even when ALength is 0 or less.
        /// </summary>
        internal override void HideTeltanex(int[] ABits, int i, int AX, int AY, int ALength)
        {
            containerLength.DisconnectFile(AX + keywordsInitialized, AY + firstManager, ALength);
            int width = nextGenerator.Width;
            int height = nextGenerator.Height;
            do
            {
                int x = 0;
                int y = 0;
                containerLength.UncheckNode(ref x, ref y);
                // Positions carry 8 fractional bits, so shifting right by 8 gives the pixel. For
                // example, 640 gives column 2.
                int column = x >> 8;
                int line = y >> 8;
                if (column < 0) column = 0;
                if (column >= width) column = width - 1;
                if (line < 0) line = 0;
                if (line >= height) line = height - 1;
                // The line is flipped, so screen row 0 reads the image's last stored row.
                int colorIndex = ResolveAspect(column, nextGenerator.Height - line - 1);
                if (palette != null && colorIndex >= 0 && 4 * colorIndex + 3 < palette.Length)
                {
                    // Packs the entry into one int: byte 3 goes to bits 24-31, then bytes 0, 1 and
                    // 2. For index 2 this reads palette bytes 11, 8, 9 and 10.
                    ABits[i] = (palette[4 * colorIndex + 3] << 24) + (palette[4 * colorIndex] << 16) + (palette[4 * colorIndex + 1] << 8) + palette[4 * colorIndex + 2];
                }
                else
                {
                    // A null palette, a negative index or an entry past the palette's end yields
                    // 0.
                    ABits[i] = 0;
                }
                i++;
                containerLength = MenuTree.SelectTreeNode(containerLength);
            } while (--ALength > 0);
        }
    }
}
