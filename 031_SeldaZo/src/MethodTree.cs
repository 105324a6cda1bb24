/*
 * Paints into the int bitmap of a PdfIntRenderingSurface by turning coordinates into offsets
 * relative to the surface bounds and handing each run to the PackageStream in generatorDisposed.
 * ProcessAssistant takes spans from a ReferenceProvider, and PublishComponent takes one run with
 * explicit coverage. BatchBuildPage copies rows from another surface through an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
    internal class MethodTree : OutlineResolver {
        private PdfIntRenderingSurface surface;
        internal MethodTree(PdfIntRenderingSurface surface) {
            this.surface = surface;
        }
        internal override void ProcessAssistant(ReferenceProvider scanline) {
            var row = scanline.UncheckGroup;
            var count = scanline.CleanContext();
            // Spans are numbered from 1 because ReferenceProvider increments its count before
            // filling a slot. Example: bounds starting at (10, 20), surface width 100, row 25 and
            // span x 15 give offset 5 * 100 + 5 = 505.
            for (var i = 1; i <= count; i++) {
                var span = scanline.nextHandler[i];
                this.generatorDisposed.QuoteAction(this.surface.Bitmap, (row - this.surface.Bounds.Y1) * this.surface.Width + (span.logPosition - this.surface.Bounds.X1), span.managerInitialized, scanline.keywordsList, scanline.nextReason, span.pathHeader);
            }
        }
        internal override void PublishComponent(int x, int y, int length, int[] coverage, int coverageOffset, byte[] mask, int maskOffset) {
            this.generatorDisposed.QuoteAction(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), length, coverage, coverageOffset, mask, maskOffset);
        }
        internal override void BatchBuildPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset) {
            // The casts require an int source surface and a gray8 mask; any other type throws
            // InvalidCastException.
            var sourceBitmap = ((PdfIntRenderingSurface)source).Bitmap;
            var maskX = sourceX;
            var maskStride = source.Width;
            byte[] maskBytes;
            if (mask != null) {
                maskBytes = ((PdfGray8RenderingSurface)mask).Bitmap;
            } else {
                maskOffset = 0;
                maskX = 0;
                // Without a mask, a single row of 255 values with stride zero is reused for every
                // copied row.
                maskStride = 0;
                maskBytes = new byte[source.Width];
                var i = 0;
                while (i < source.Width) {
                    maskBytes[i] = 255;
                    i++;
                }
            }
            for (var j = 0; j < height; j++) {
                this.generatorDisposed.QuoteAction(this.surface.Bitmap, (j + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1), width, sourceBitmap, (j + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), maskBytes, j * maskStride + maskX);
            }
        }
    }
}
