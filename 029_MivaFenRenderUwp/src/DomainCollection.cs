/*
 * Writes pixels into a byte surface that stores two bytes per pixel, a gray value followed by
 * alpha. Colors arrive as 32-bit ARGB and are turned to gray by averaging red, green and blue.
 * Every write goes through activeHandler.ChangeAspect with a destination byte offset of ((y -
 * Bounds.Y1) * wrapperMap + (x - Bounds.X1)) * 2.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp {
    internal class DomainCollection : GroupStack {
        private PdfByteRenderingSurface surface; // rendering surface
        /// <summary>
        /// Scratch row for DeleteClient: BufferLength * 2 = 32768 bytes, enough for 16384 pixels,
        /// so count must stay at or below that.
        /// </summary>
        private byte[] lineBuffer;
        private const int BufferLength = 0x4000;

        internal DomainCollection(PdfByteRenderingSurface surface) {
            this.surface = surface;
            this.lineBuffer = new byte[BufferLength * 2];
        }

        /// <summary>
        /// Packs alpha into bits 8 to 15 and gray into bits 0 to 7. Example: 0x80FF0000 gives alpha
        /// 0x80 and gray (255 + 0 + 0) / 3 = 85, so the result is 0x8055. The &amp; 0xFF masks stop
        /// the sign of a negative color from leaking into the bytes.
        /// </summary>
        internal override int OrderMemory(int color) {
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte r = (byte)((color >> 16) & 0xFF);
            byte g = (byte)((color >> 8) & 0xFF);
            byte b = (byte)(color & 0xFF);
            byte gray = (byte)((r + g + b) / 3);
            return (alpha << 8) | gray;
        }

        /// <summary>
        /// Indices run from 1 through count inclusive, so slot 0 of dataInitialized is never read.
        /// Each entry's previousKeywords is used as the column in the destination offset on row y.
        /// </summary>
        internal override void BuildTeltanex(StreamQueue queue) {
            int y = queue.DisposeOutline;
            int count = queue.UncheckActivator();
            int index;
            GroupProvider provider;
            for (index = 1; index <= count; index++) {
                provider = queue.dataInitialized[index];
                this.activeHandler.ChangeAspect(this.surface.Bitmap,
                    ((y - this.surface.Bounds.Y1) * this.surface.wrapperMap + (provider.previousKeywords - this.surface.Bounds.X1)) * 2,
                    provider.timerHandle, queue.childCancel, queue.timerMap, provider.handlerLength);
            }
        }

        /// <summary>
        /// Converts count ARGB pixels into gray and alpha byte pairs in lineBuffer, then writes
        /// them in one call starting at (x, y).
        /// </summary>
        internal override void DeleteClient(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset) {
            int i;
            byte alpha, r, g, b;
            for (i = 0; i < count; i++) {
                alpha = (byte)((pixels[offset + i] >> 24) & 0xFF);
                r = (byte)((pixels[offset + i] >> 16) & 0xFF);
                g = (byte)((pixels[offset + i] >> 8) & 0xFF);
                b = (byte)(pixels[offset + i] & 0xFF);
                this.lineBuffer[2 * i] = (byte)((r + g + b) / 3);
                this.lineBuffer[2 * i + 1] = alpha;
            }

            // lineBuffer was filled from index 0, so the source offset is 0.
            this.activeHandler.ChangeAspect(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.wrapperMap + (x - this.surface.Bounds.X1)) * 2,
                count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void NavigateAssembly(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.wrapperMap;

            // With a mask, row i reads it at i * source.wrapperMap + sourceX. With no mask, an
            // all-255 row as wide as the source is built, and stride and start are forced to 0, so
            // every row reads that same opaque row from its beginning.
            byte[] maskBitmap;
            if (mask == null) {
                maskOffset = 0;
                maskStart = 0;
                maskStride = 0;
                maskBitmap = new byte[source.wrapperMap];
                for (int i = 0; i < source.wrapperMap; i++) {
                    maskBitmap[i] = 255;
                }
            } else {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            // Example destination offset: i 2, y 10, Bounds.Y1 8, wrapperMap 100, x 5 and
            // Bounds.X1 0 give ((2 + 10 - 8) * 100 + 5) * 2 = 810.
            for (int i = 0; i < height; i++) {
                this.activeHandler.ChangeAspect(this.surface.Bitmap, ((i + y - this.surface.Bounds.Y1) * this.surface.wrapperMap + (x - this.surface.Bounds.X1)) * 2,
                    width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.wrapperMap + (sourceX - source.Bounds.X1)) * 2,
                    maskBitmap, i * maskStride + maskStart);
            }
        }
    }
}
