/*
 * Draws onto a byte strip surface with 3 bytes per destination pixel. Scanline spans, ARGB color
 * runs and rectangles from a source with 4 bytes per pixel all go to managerPosition.DetachPackage
 * with x scaled by 3. Color runs are repacked into buffer as red, green, blue, alpha bytes.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class StreamCollection : XmlFileTree
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;
        /// <summary>
        /// Pixel capacity of buffer, at 4 bytes each.
        /// </summary>
        private const int bufferPixels = 65536;

        internal StreamCollection(PdfStripRenderingSurface<byte> surface) {
            this.surface = surface;
            this.buffer = new byte[bufferPixels*4];
        }

        /// <summary>
        /// The span list is 1-based. A span's firstName becomes a byte offset times 3, querySet is
        /// the length, and addressDisposed is the offset into currentUrl.
        /// </summary>
        internal override void BatchBuildTemplate(OptionsInvoker scanline) {
            var y = scanline.SavePath;
            var count = scanline.RegisterProject();

            for (var i = 1; i <= count; i++) {
                var span = scanline.rootFilter[i];

                this.managerPosition.DetachPackage(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.firstName - this.surface.Bounds.X1)*3, span.querySet, scanline.lastReason, scanline.currentUrl, span.addressDisposed);
            }
        }

        /// <summary>
        /// The byte order in buffer is red, green, blue, alpha, unlike the ARGB bit order of each
        /// int. Example: 0x11223344 becomes the bytes 22 33 44 11 in hex.
        /// </summary>
        internal override void ReplaceFunction(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset) {

            for(var i = 0; i < count; i++) {
                this.buffer[4 * i + 3] = (byte)((colors[offset + i] >> 24) & 0xFF);
                this.buffer[4 * i] = (byte)((colors[offset + i] >> 16) & 0xFF);
                this.buffer[4 * i + 1] = (byte)((colors[offset + i] >> 8) & 0xFF);
                this.buffer[4 * i + 2] = (byte)(colors[offset + i] & 0xFF);
            }

            this.managerPosition.DetachPackage(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1)*3, count, this.buffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// Source rows are read from byte sourceX * 4. Without a mask, one row of
        /// source.nextSession 255 bytes serves every row through a row multiplier of 0. Otherwise
        /// row i uses mask row i at column sourceX.
        /// </summary>
        internal override void TestTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
            var bitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;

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

            for (var row = 0; row < height; row++) {
                this.managerPosition.DetachPackage(this.surface.Bitmap[row + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1)*3, width, bitmap[row + sourceY - source.Bounds.Y1], sourceX * 4, maskBitmap[row * maskBitsPerPixel], maskStride);
            }
        }
    }
}
