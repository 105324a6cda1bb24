/*
 * Writes pixels into a byte surface that stores two bytes per pixel, a gray level followed by
 * alpha. Each entry point works out a destination pixel index from the surface bounds and row
 * stride, then passes the source bytes and a mask to childName.EnableEmulator. Register first
 * turns packed ARGB integers into gray/alpha pairs in a reused scratch buffer. CheckTemplate
 * copies whole rows from another byte surface, and SelectComponent walks the spans of one
 * VectorContext row.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win {
    internal class FormService: NodeTree {
        private PdfByteRenderingSurface surface;
        /// <summary>
        /// Scratch buffer shared by every Register call; its 32768 bytes hold 16384 gray/alpha
        /// pairs, the value of BufferPixelCount.
        /// </summary>
        private byte[] buffer;
        private const int BufferPixelCount = 16384;
        internal FormService(PdfByteRenderingSurface surface) {
            this.surface = surface;
            buffer = new byte[32768];
        }
        /// <summary>
        /// Packs a color into the two-channel form, with alpha in bits 8–15 and the plain mean of
        /// red, green and blue in bits 0–7. For example, 0x80FF0000 gives alpha 128 and gray
        /// (255+0+0)/3 = 85, so the result is 0x8055.
        /// </summary>
        internal override int InsertPlugin(int color) {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            alpha = (byte)((color >> 24) & 255);
            red = (byte)((color >> 16) & 255);
            green = (byte)((color >> 8) & 255);
            blue = (byte)((color) & 255);
            byte gray;
            gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | (gray);
        }
        internal override void SelectComponent(VectorContext context) {
            int row = context.CopyComponent;
            int count = context.ReduceAssistant();
            // Spans are read from index 1 up to and including the count returned by
            // ReduceAssistant. Each destination index is in pixels: (row − Y1) × lineInstance +
            // (span x − X1).
            for (int i = 1, last = count; i <= last; i++) {
                FormEditor span = context.managerCache[i];
                childName.EnableEmulator(surface.Bitmap, (row - surface.Bounds.Y1) * surface.lineInstance + (span.windowInstance - surface.Bounds.X1), span.caption, context.managerLength, context.lastNode, span.previousKeywords);
            }
        }
        internal override void Register(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset) {
            {
                byte red;
                byte green;
                byte blue;
                byte alpha;
                int i = 0;
                for (; i < count; i++) {
                    alpha = (byte)((pixels[(offset + i)] >> 24) & 255);
                    red = (byte)((pixels[(offset + i)] >> 16) & 255);
                    green = (byte)((pixels[(offset + i)] >> 8) & 255);
                    blue = (byte)((pixels[(offset + i)]) & 255);
                    // Each pixel becomes two bytes at 2i and 2i+1, with gray first and alpha
                    // second, the same order that InsertPlugin uses.
                    this.buffer[2 * i] = (byte)((red + green + blue) / 3);
                    this.buffer[(2 * i) + 1] = alpha;
                }
            }
            // The converted pixels start the buffer, so its byte offset is 0; the target offset is
            // in pixels.
            this.childName.EnableEmulator(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.lineInstance + (x - this.surface.Bounds.X1), count, this.buffer, 0, mask, maskOffset);
        }
        internal override void CheckTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset) {
            byte[] sourceBitmap = ((PdfByteRenderingSurface) source).Bitmap;
            int maskX = sourceX;
            int maskStride = source.lineInstance;
            byte[] maskBitmap;
            // With no mask, a single row of 255s is built, and both its stride and its column are
            // set to 0. Every copied row then reads that same fully opaque row.
            if (mask == null) {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.lineInstance];
                for (int i = 0; i < source.lineInstance; i++) {
                    maskBitmap[i] = 255;
                }
            } else {
                maskBitmap = ((PdfGray8RenderingSurface) mask).Bitmap;
            }
            for (int row = 0; row < height; row++) {
                // The source offset is doubled into bytes because each source pixel takes two
                // bytes, while the one-byte-per-pixel mask is indexed in pixels.
                this.childName.EnableEmulator(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1) * this.surface.lineInstance + (destX - this.surface.Bounds.X1), width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.lineInstance + sourceX) * 2, maskBitmap, (row * maskStride + maskX));
            }
        }
    }
}
