/*
 * Draws onto a MenuItemProvider surface that holds 2 bytes per pixel, so every destination x
 * offset is doubled. Spans, ARGB color runs and rectangles from another MenuItemProvider all go to
 * managerPosition.SaveDialog. Color runs are first turned into gray and alpha byte pairs, the gray
 * being the truncated mean of red, green and blue.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class NodeLoader : XmlFileTree
    {
        private MenuItemProvider surface;
        private byte[] buffer;
        /// <summary>
        /// Pixel capacity of buffer at 2 bytes each; a ReplaceFunction run longer than this would
        /// index past it.
        /// </summary>
        private const int bufferPixels = 65536;
        internal NodeLoader(MenuItemProvider surface) {
            this.surface = surface;
            this.buffer = new byte[bufferPixels*2];
        }


        /// <summary>
        /// Example: 0x80FFFFFF gives gray 255 and returns 0x80FF, with alpha in the high byte.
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
        /// Iterates spans 1 to RegisterProject's count. firstName is doubled into a byte offset,
        /// querySet is the length, and addressDisposed is the offset into currentUrl.
        /// </summary>
        internal override void BatchBuildTemplate(OptionsInvoker scanline) {
            var y = scanline.SavePath;
            var count = scanline.RegisterProject();

            for(var i = 1; i <= count; i++) {
                var span = scanline.rootFilter[i];

                this.managerPosition.SaveDialog(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.firstName - this.surface.Bounds.X1) * 2, span.querySet, scanline.lastReason, scanline.currentUrl, span.addressDisposed);
            }
        }

        /// <summary>
        /// Fills buffer with gray then alpha for each pixel, matching the 2-byte destination
        /// layout.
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
            this.managerPosition.SaveDialog(rows[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1)*2, count, this.buffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// Source rows are read from byte sourceX * 2. With no mask, one 255-filled row of
        /// source.nextSession bytes is reused for every row because the row multiplier is 0. With a
        /// mask, row i uses mask row i starting at column sourceX.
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
                for (int i = 0; i < source.nextSession; i++) {
                    maskBitmap[0][i] = 255;
                }
            }
            else {
                maskBitsPerPixel = 1;
                maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            var rows = this.surface.Bitmap;
            for (var row = 0; row < height; row++) {
                this.managerPosition.SaveDialog(rows[row + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1)*2, width, bitmap[row + sourceY - source.Bounds.Y1], sourceX * 2, maskBitmap[row * maskBitsPerPixel], maskStride);
            }
        }
    }
}
