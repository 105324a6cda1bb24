/*
 * Draws onto a PdfByteRenderingSurface kept as one contiguous byte array with one byte per pixel
 * and rows nextSession bytes apart. Spans, ARGB color runs and rectangles all go to
 * managerPosition.RebuildWindow with a flat offset of row times stride plus column. Color runs are
 * turned into gray, alpha byte pairs in a 16384-pixel buffer, the gray being the truncated mean of
 * red, green and blue.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class SymbolHelper : XmlFileTree
    {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        /// <summary>
        /// Runs passed to ReplaceFunction must fit within this many pixels.
        /// </summary>
        private const int bufferPixels = 16384;

        internal SymbolHelper(PdfByteRenderingSurface surface) {
            this.surface = surface;
            this.buffer = new byte[bufferPixels * 2];
        }

        internal override int ResolveWindow(int color) {
            var alpha = (byte)((color >> 24) & 0xFF);
            var red = (byte)((color >> 16) & 0xFF);
            var green = (byte)((color >> 8) & 0xFF);
            var blue = (byte)(color & 0xFF);
            var gray = (byte) ((red + green + blue)/3);
            return (alpha << 8) | gray;
        }

        /// <summary>
        /// Each span from 1 to RegisterProject's count lands at flat offset (y - Y1) * nextSession
        /// + firstName - X1. Example: Y1 0, X1 0, stride 100, y 3, x 7 gives 307.
        /// </summary>
        internal override void BatchBuildTemplate(OptionsInvoker scanline) {
            var y = scanline.SavePath;
            var count = scanline.RegisterProject();

            for(var i = 1; i <= count; i++) {
                var span = scanline.rootFilter[i];

                this.managerPosition.RebuildWindow(this.surface.Bitmap, 
                    (y - this.surface.Bounds.Y1) * this.surface.nextSession + span.firstName - this.surface.Bounds.X1, 
                    span.querySet, scanline.lastReason, scanline.currentUrl, span.addressDisposed);
            }
        }

        /// <summary>
        /// Uses the same flat addressing for the start of the run, with the converted buffer as the
        /// source.
        /// </summary>
        internal override void ReplaceFunction(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset) {

            for (var i = 0; i < count; i++) {
                var alpha = (byte)((colors[offset + i] >> 24) & 0xFF);
                var red = (byte)((colors[offset + i] >> 16) & 0xFF);
                var green = (byte)((colors[offset + i] >> 8) & 0xFF);
                var blue = (byte)(colors[offset + i] & 0xFF);
                var gray = (byte)((red + green + blue)/3);

                this.buffer[2 * i] = gray;
                this.buffer[2 * i + 1] = alpha;
            }

            this.managerPosition.RebuildWindow(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.nextSession + x - this.surface.Bounds.X1, count, this.buffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// The source is also contiguous but read at 2 bytes per pixel, so its flat pixel offset is
        /// doubled. The mask offset advances from maskOffset by source.nextSession per row, so a
        /// mask is read with the source's row stride. Without a mask, that step and the offset are
        /// 0 and one 255-filled row is reused.
        /// </summary>
        internal override void TestTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
            var bitmap = (source as PdfByteRenderingSurface).Bitmap;

            var maskStride = sourceX;
            var maskBitsPerPixel = source.nextSession;

            byte[] maskBitmap;
            if(mask == null) {
                maskOffset = 0;
                maskStride = 0;
                maskBitsPerPixel = 0;

                maskBitmap = new byte[source.nextSession];
                for (var i = 0; i < source.nextSession; i++) {
                    maskBitmap[i] = 255;
                }
            }
            else {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (var row = 0; row < height; row++) {
                this.managerPosition.RebuildWindow(this.surface.Bitmap, 
                    (row + y - this.surface.Bounds.Y1) * this.surface.nextSession + x - this.surface.Bounds.X1, 
                    width, bitmap, 
                    ((row + sourceY - source.Bounds.Y1) * source.nextSession + sourceX - source.Bounds.X1) * 2, maskBitmap, row * maskBitsPerPixel + maskOffset);
            }
        }
    }
}
