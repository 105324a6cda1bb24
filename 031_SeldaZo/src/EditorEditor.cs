/*
 * Composites into a gray strip surface with one byte per pixel, working from gray-plus-alpha
 * pairs. SelectControl and PublishComponent both reduce ARGB colors to gray by averaging red,
 * green and blue. PublishComponent stages each pixel as a gray byte then an alpha byte in a
 * reusable buffer before handing it to generatorDisposed.SearchEditor. ProcessAssistant passes
 * scanline spans, and BatchBuildPage copies rectangles row by row from a two-byte-per-pixel source
 * under a mask.
 */
using MivaFen.Graphics;
using MivaFen.Internal;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class EditorEditor : OutlineResolver
    {
        PdfGray8StripRenderingSurface surface;

        byte[] rowBuffer;

        const int MaxPixelCount = 0x10000;

        internal EditorEditor(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // The buffer gives two bytes to each staged pixel, with room for 65536 pixels.
            rowBuffer = new byte[MaxPixelCount * 2];
        }

        internal override int SelectControl(int color)
        {
            var alpha = (byte)((color >> 24) & 0xFF);
            var red = (byte)((color >> 16) & 0xFF);
            var green = (byte)((color >> 8) & 0xFF);
            var blue = (byte)(color & 0xFF);
            // The gray value is an integer mean with truncation, so for 0x80FF0000 gray is 255 / 3
            // = 85 and the result is 0x8055.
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
                // The destination column is not scaled, which matches one byte per pixel.
                generatorDisposed.SearchEditor(this.surface.Bitmap[y - this.surface.Bounds.Y1], span.logPosition - this.surface.Bounds.X1, span.managerInitialized, line.keywordsList, line.nextReason, span.pathHeader);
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

                // Gray goes first and alpha second in each pair.
                this.rowBuffer[(2 * i)] = gray;
                this.rowBuffer[(2 * i) + 1] = alpha;
            }

            var rows = this.surface.Bitmap;
            // The destination is counted in pixels, while the two-byte staged pixels start at
            // the beginning of the staging buffer.
            this.generatorDisposed.SearchEditor(rows[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void BatchBuildPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            // The source must be a ViewAttribute, since the as-cast yields null for any other type
            // and Bitmap then throws.
            var sourceRows = (source as ViewAttribute).Bitmap;
            var maskX = sourceX;
            var maskStep = 0;
            byte[][] maskRows;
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
                // The source offset is sourceX * 2 for two-byte pixels, while the destination
                // offset stays in plain pixels.
                this.generatorDisposed.SearchEditor(rows[row - this.surface.Bounds.Y1 + destY], destX - this.surface.Bounds.X1, width, sourceRows[row - source.Bounds.Y1 + sourceY], sourceX * 2, maskRows[row * maskStep], maskX);
            }
        }
    }
}
