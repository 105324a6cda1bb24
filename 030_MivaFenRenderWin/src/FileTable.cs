/*
 * Draws onto a gray 8-bit strip surface from scanline spans, runs of ARGB colors, and rectangles
 * from another surface. Colors are reduced to a gray byte, the truncated mean of red, green and
 * blue, paired with alpha. Each path hands a destination row, an x offset and a length to
 * managerPosition.RebuildWindow.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class FileTable : XmlFileTree
    {
        private PdfGray8StripRenderingSurface surface;
        private byte[] buffer;
        /// <summary>
        /// Capacity of buffer in pixels at 2 bytes each; ReplaceFunction runs must not exceed it.
        /// </summary>
        private const int bufferPixels = 65536;

        internal FileTable(PdfGray8StripRenderingSurface surface) {
            this.surface = surface;
            this.buffer = new byte[bufferPixels * 2];
        }

        /// <summary>
        /// Packs alpha into bits 8 to 15 and gray below it. Example: 0xFF102030 gives (16+32+48)/3
        /// = 32 and returns 0xFF20.
        /// </summary>
        internal override int ResolveWindow(int color) {
            var alpha = (byte)((color >> 24) & 0xFF);
            var red = (byte)((color >> 16) & 0xFF);
            var green = (byte)((color >> 8) & 0xFF);
            var blue = (byte)(color & 0xFF);
            var gray = (byte) ((red + green + blue)/3);
            return (alpha << 8) | gray;
        }

        /// <summary>
        /// Spans are read 1-based up to RegisterProject's count. Each passes its x, its length and
        /// its offset into scanline.currentUrl, plus scanline.lastReason.
        /// </summary>
        internal override void BatchBuildTemplate(OptionsInvoker scanline)
        {
            var y = scanline.SavePath;
            var count = scanline.RegisterProject();

            for (var i = 1; i <= count; i++)
            {
                var span = scanline.rootFilter[i];

                this.managerPosition.RebuildWindow(this.surface.Bitmap[y - this.surface.Bounds.Y1], span.firstName - this.surface.Bounds.X1, span.querySet, scanline.lastReason, scanline.currentUrl, span.addressDisposed);
            }
        }

        /// <summary>
        /// Converts count colors into gray, alpha byte pairs, then passes the run at x in row y
        /// together with the given mask.
        /// </summary>
        internal override void ReplaceFunction(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset) {

            for(var i = 0; i < count; i++) {
                var alpha = (byte)((colors[offset + i] >> 24) & 0xFF);
                var red = (byte)((colors[offset + i] >> 16) & 0xFF);
                var green = (byte)((colors[offset + i] >> 8) & 0xFF);
                var blue = (byte)(colors[offset + i] & 0xFF);
                var gray = (byte) ((red + green + blue)/3);

                this.buffer[2 * i] = gray;
                this.buffer[2 * i + 1] = alpha;
            }

            var rows = this.surface.Bitmap;
            this.managerPosition.RebuildWindow(rows[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.buffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// Copies a rectangle of height rows from a MenuItemProvider source, read at 2 bytes per
        /// pixel. Without a mask, one row of 255 bytes of length source.nextSession is built, and a
        /// row multiplier of 0 with column 0 points every row at it. With a mask, each row reads
        /// its own mask row starting at column sourceX.
        /// </summary>
        internal override void TestTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
            var bitmap = (source as MenuItemProvider).Bitmap;

            var maskStride = sourceX;
            var maskBitsPerPixel = 0;

            byte[][] maskBitmap;
            if(mask == null) {
                maskOffset = 0;
                maskStride = 0;

                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[source.nextSession];
                for (var i = 0; i < source.nextSession; i++) {
                    maskBitmap[0][i] = 255;
                }
            }
            else {
                maskBitsPerPixel = 1;
                maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            var rows = this.surface.Bitmap;
            for (var row = 0; row < height; row++) {

                this.managerPosition.RebuildWindow(rows[row + y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, width, bitmap[row + sourceY - source.Bounds.Y1], sourceX * 2, maskBitmap[row * maskBitsPerPixel], maskStride);
            }
        }
    }
}
