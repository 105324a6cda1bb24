/*
 * Writes rendering output into an EmulatorTable bitmap that stores two bytes per pixel, a gray
 * value followed by its alpha. Colors are reduced to gray by averaging red, green and blue.
 * Coverage spans, color runs and backdrop rows all reach the bitmap through
 * keywordsList.FormatMethod, which receives a destination row, a byte column, a pixel count, a
 * source buffer and an offset. Pixel columns are doubled into byte columns before that call.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Renders an execution tree to a bitmap.
    /// </summary>
    internal class BuilderTree : BookmarkCollection
    {
        private EmulatorTable surface;
        private byte[] lineBuffer;
        private const int MaxLineWidth = 65536;

        /// <summary>
        /// Creates a new grayscale bitmap rendering execution instance.
        /// </summary>
        /// <param name="surface">The bitmap used for rendering.</param>
        internal BuilderTree(EmulatorTable surface)
        {
            this.surface = surface;
            // Sized for 65536 two-byte pixels, 131072 bytes, so the count passed to PrintFile must
            // not exceed MaxLineWidth.
            lineBuffer = new byte[MaxLineWidth * 2];
        }

        /// <summary>
        /// Returns the luminosity of the color.
        /// </summary>
        internal override int UncheckPlugin(int color)
        {
            byte a = (byte)((color >> 24) & 0xFF);
            byte r = (byte)((color >> 16) & 0xFF);
            byte g = (byte)((color >> 8) & 0xFF);
            byte b = (byte)(color & 0xFF);

            // Plain average, for example r=200, g=100, b=30 gives 330 / 3 = 110.
            byte y = (byte)((r + g + b) / 3);

            // Alpha goes in the high byte and gray in the low byte, for example a=0x80 with y=110
            // gives 0x806E.
            return (a << 8) | y;
        }

        internal override void ExtractRegistry(SymbolHelper scanLine)
        {
            int y = scanLine.RemoveWindow;
            int numpix = scanLine.GeneratePartition();

            byte[][] bits = this.surface.Bitmap;

            // Spans are read from index 1 through numpix inclusive, so slot 0 of propStoreDisposed
            // is not used here.
            for (int i = 1; i <= numpix; i++)
            {
                FunctionInvoker span = scanLine.propStoreDisposed[i];
                // The destination offset is doubled because each pixel takes two bytes, for
                // example span x 10 with Bounds.X1 4 gives byte 12.
                keywordsList.FormatMethod(bits[y - this.surface.Bounds.Y1], 2 * (span.handlerDisposed - this.surface.Bounds.X1), span.logID, scanLine.previousData, scanLine.propStoreHandle, span.variable);
            }
        }

        /// <summary>
        /// Converts count ARGB colors into gray and alpha pairs in lineBuffer, then blends that run
        /// onto row y starting at pixel x.
        /// </summary>
        internal override void PrintFile(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int j = 0; j < count; j++)
            {
                byte a = (byte)((colors[colorOffset + j] >> 24) & 0xFF);
                byte r = (byte)((colors[colorOffset + j] >> 16) & 0xFF);
                byte g = (byte)((colors[colorOffset + j] >> 8) & 0xFF);
                byte b = (byte)(colors[colorOffset + j] & 0xFF);
                this.lineBuffer[j * 2] = (byte)((r + g + b) / 3);
                this.lineBuffer[j * 2 + 1] = a;
            }

            byte[][] bits = this.surface.Bitmap;
            // lineBuffer was filled from index zero, so it is read from offset 0. The color
            // offset was already applied to the colors array when filling it.
            this.keywordsList.FormatMethod(bits[y - this.surface.Bounds.Y1], 2 * (x - this.surface.Bounds.X1), count, this.lineBuffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// Composites height rows of width pixels from a two-byte backdrop surface onto this bitmap
        /// at (x, y), weighted by a gray mask or by full opacity.
        /// </summary>
        internal override void IncreaseAspect(PdfRenderingSurface backdropSurface, int backdropX, int backdropY, int width, int height, int x, int y, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            // if the mask is null it must be opaque (alpha = 255);
            byte[][] backdrop = ((EmulatorTable)backdropSurface).Bitmap;
            int maskX = backdropX;
            int maskSkip = 0;
            byte[][] mask;
            // Without a mask, a single row of 255s as wide as the backdrop stands in. maskSkip
            // stays 0, so every row reads mask[0], and maskX is 0 so reading starts at its first
            // byte.
            if (maskSurface == null)
            {
                maskX = 0;
                mask = new byte[1][];
                mask[0] = new byte[backdropSurface.firstHandler];
                for (int j = 0; j < backdropSurface.firstHandler; j++)
                {
                    mask[0][j] = 255;
                }
            }
            else
            {
                // With a mask, maskSkip 1 selects mask row j for row j, and maskX keeps backdropX
                // as the starting column.
                maskSkip = 1;
                mask = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            byte[][] bits = this.surface.Bitmap;

            for (int j = 0; j < height; j++)
            {
                // The backdrop row is shifted by backdropY and its Bounds.Y1, and its column is
                // doubled to a byte offset, while the destination row uses j + y against this
                // surface's Bounds.Y1.
                this.keywordsList.FormatMethod(bits[j + y - this.surface.Bounds.Y1], 2 * (x - this.surface.Bounds.X1), width, backdrop[j + backdropY - backdropSurface.Bounds.Y1], backdropX * 2, mask[j * maskSkip], maskX);
            }
        }
    }
}
