/*
 * Writes pixels into a byte surface that stores four bytes per pixel. Every offset passed to
 * childName.UpdateRegistry is a byte offset, which is the pixel index times 4. Register unpacks
 * ARGB integers into a scratch buffer in red, green, blue, alpha order before handing it on.
 * CheckTemplate copies rows from a source surface of the same layout, and SelectComponent walks
 * the spans of one VectorContext row.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win {
    internal class PartitionStream: NodeTree {
        private PdfByteRenderingSurface surface;
        /// <summary>
        /// Scratch buffer reused by Register; its 131072 bytes are 32768 pixels of 4 bytes each,
        /// matching BufferPixelCount.
        /// </summary>
        private byte[] buffer;
        private const int BufferPixelCount = 32768;
        internal PartitionStream(PdfByteRenderingSurface surface) {
            this.surface = surface;
            buffer = new byte[131072];
        }
        internal override void SelectComponent(VectorContext context) {
            int row = context.CopyComponent;
            int count = context.ReduceAssistant();
            for (int i = 1, last = count; i <= last; i++) {
                FormEditor span = context.managerCache[i];
                // The pixel index (row − Y1) × lineInstance + (x − X1) is multiplied by 4 so that
                // it addresses the first byte of that pixel.
                childName.UpdateRegistry(surface.Bitmap, ((row - surface.Bounds.Y1) * surface.lineInstance + (span.windowInstance - surface.Bounds.X1)) * 4, span.caption, context.managerLength, context.lastNode, span.previousKeywords);
            }
        }
        internal override void Register(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset) {
            // Bytes are stored per pixel as red, green, blue, alpha, so 0x80102030 becomes the
            // bytes 0x10, 0x20, 0x30, 0x80.
            for (int i = 0; i < count; i++) {
                this.buffer[4 * i + 3] = (byte)(pixels[(offset + i)] >> 24 & 255);
                this.buffer[4 * i] = (byte)(pixels[(offset + i)] >> 16 & 255);
                this.buffer[4 * i + 1] = (byte)(pixels[(offset + i)] >> 8 & 255);
                this.buffer[4 * i + 2] = (byte)(pixels[(offset + i)] & 255);
            }
            this.childName.UpdateRegistry(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.lineInstance + (x - this.surface.Bounds.X1)) * 4, count, this.buffer, 0, mask, maskOffset);
        }
        internal override void CheckTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset) {
            byte[] sourceBitmap = ((PdfByteRenderingSurface) source).Bitmap;
            int maskX = sourceX;
            int maskStride = source.lineInstance;
            byte[] maskBitmap;
            // A missing mask is replaced by one opaque row that is read with zero stride and zero
            // column, so each row gets the same 255 coverage.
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
                // Destination and source offsets are both scaled by 4 into bytes, while the mask
                // offset stays a pixel index of row × stride + column.
                this.childName.UpdateRegistry(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.lineInstance + (destX - this.surface.Bounds.X1)) * 4, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.lineInstance + sourceX) * 4, maskBitmap, (row * maskStride + maskX));
            }
        }
    }
}
