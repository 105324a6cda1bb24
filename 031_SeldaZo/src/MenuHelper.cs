/*
 * Composites into a ViewAttribute surface that this code addresses at two bytes per pixel, gray
 * then alpha. ARGB colors are reduced to gray by the integer mean of red, green and blue in both
 * SelectControl and PublishComponent. PublishComponent stages the pairs in a reusable buffer,
 * ProcessAssistant passes scanline spans, and BatchBuildPage copies rectangles from another
 * ViewAttribute. All of them go through generatorDisposed.SortAddin with offsets doubled.
 */
using MivaFen.Graphics;
using MivaFen.Internal;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class MenuHelper : OutlineResolver
    {
        ViewAttribute surface;

        byte[] rowBuffer;

        const int MaxPixelCount = 0x10000;

        internal MenuHelper(ViewAttribute surface)
        {
            this.surface = surface;
            // The buffer holds two bytes each for up to 65536 staged pixels.
            rowBuffer = new byte[MaxPixelCount * 2];
        }

        internal override int SelectControl(int color)
        {
            var alpha = (byte)((color >> 24) & 0xFF);
            var red = (byte)((color >> 16) & 0xFF);
            var green = (byte)((color >> 8) & 0xFF);
            var blue = (byte)(color & 0xFF);
            // For 0xFF306090, gray is (48 + 96 + 144) / 3 = 96, which is 0x60, and the result is
            // 0xFF60.
            var gray = (byte)((red + green + blue) / 3);

            return (alpha << 8) | gray;
        }

        internal override void ProcessAssistant(ReferenceProvider line)
        {
            var y = line.UncheckGroup;

            var count = line.CleanContext();
            for (var i = 1; i <= count; i++)
            {
                var span = line.nextHandler[i];
                // The destination byte offset is the column times 2, so logPosition 7 with X1 = 2
                // gives 10.
                generatorDisposed.SortAddin(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.logPosition - this.surface.Bounds.X1) * 2, span.managerInitialized, line.keywordsList, line.nextReason, span.pathHeader);
            }
        }

        internal override void PublishComponent(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (var i = 0; i < count; i++)
            {
                var alpha = (byte)((pixels[offset + i] >> 24) & 0xFF);
                var red = (byte)((pixels[offset + i] >> 16) & 0xFF);
                var green = (byte)((pixels[offset + i] >> 8) & 0xFF);
                var blue = (byte)(pixels[offset + i] & 0xFF);
                var gray = (byte)((red + green + blue) / 3);

                // Each staged pair holds gray first, then alpha.
                this.rowBuffer[(2 * i)] = gray;
                this.rowBuffer[(2 * i) + 1] = alpha;
            }

            var rows = this.surface.Bitmap;
            // The staged data starts at index 0, so it is read from there.
            this.generatorDisposed.SortAddin(rows[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void BatchBuildPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            // A source that is not a ViewAttribute makes the as-cast null, and Bitmap then throws.
            var sourceRows = (source as ViewAttribute).Bitmap;
            var maskX = sourceX;
            var maskStep = 0;
            byte[][] maskRows;
            // Without a mask, a single row of source.Width bytes set to 255 is shared by all rows,
            // because maskStep stays 0, and it is read from column 0.
            if (mask == null)
            {
                maskY = 0;
                maskX = 0;
                maskRows = new byte[1][];

                maskRows[0] = new byte[source.Width];

                for (var i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            var rows = this.surface.Bitmap;
            for (var row = 0; row < height; row++)
            {
                // Both the destination and source offsets are doubled, since both surfaces are
                // read as two-byte pixels.
                this.generatorDisposed.SortAddin(rows[row - this.surface.Bounds.Y1 + destY], (destX - this.surface.Bounds.X1) * 2, width, sourceRows[row - source.Bounds.Y1 + sourceY], sourceX * 2, maskRows[row * maskStep], maskX);
            }
        }
    }
}
