/*
 * Composites into a strip surface of ints, one int per pixel, through
 * generatorDisposed.QuoteAction. ProcessAssistant passes scanline spans, PublishComponent hands
 * the caller's packed pixels over with no staging buffer, and BatchBuildPage copies rectangles row
 * by row from another int strip surface under a mask.
 */
using MivaFen.Graphics;
using MivaFen.Internal;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class MethodList : OutlineResolver
    {
        PdfStripRenderingSurface<int> surface;

        internal MethodList(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void ProcessAssistant(ReferenceProvider line)
        {
            var y = line.UncheckGroup;

            var count = line.CleanContext();
            for (var i = 1; i <= count; i++)
            {
                var span = line.nextHandler[i];
                // Offsets count ints, so the column is not scaled.
                generatorDisposed.QuoteAction(surface.Bitmap[y - surface.Bounds.Y1],
                    span.logPosition - surface.Bounds.X1,
                    span.managerInitialized, line.keywordsList,
                    line.nextReason, span.pathHeader);
            }
        }

        internal override void PublishComponent(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            // The caller's array and offset are passed on as they are, so no conversion happens
            // here.
            this.generatorDisposed.QuoteAction(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, pixels, offset, mask, maskOffset);
        }

        internal override void BatchBuildPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            // The as-cast yields null unless the source is an int strip surface, and Bitmap then
            // throws.
            var sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap;
            var maskX = sourceX;
            var maskStep = 0;
            byte[][] maskRows;
            // A missing mask becomes one all-255 row of source.Width bytes, reused for every row
            // because maskStep stays 0.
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

            for (var row = 0; row < height; row++)
            {
                // The source column is sourceX counted in ints, unscaled like the destination.
                this.generatorDisposed.QuoteAction(this.surface.Bitmap[row - this.surface.Bounds.Y1 + destY], destX - this.surface.Bounds.X1, width, sourceRows[row - source.Bounds.Y1 + sourceY], sourceX, maskRows[row * maskStep], maskX);
            }
        }
    }
}
