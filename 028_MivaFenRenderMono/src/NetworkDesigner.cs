/*
 * Composites onto a flat byte surface indexed as ((row - Y1) × Width + (col - X1)) × 3, which is
 * three bytes per pixel. Spans, ARGB runs and rectangles from another flat surface read at four
 * bytes per pixel are passed row by row to lockInstance.RebuildTreeNode. ARGB runs are first
 * unpacked into the shared buffer as red, green, blue and alpha bytes.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono {
    internal class NetworkDesigner : TreeNodeProvider {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        /// <summary>
        /// The buffer holds 16384 pixels at four bytes each (0x10000 bytes), which bounds count in
        /// ExitBookmark.
        /// </summary>
        private const int MaxPixels = 16384;

        internal NetworkDesigner(PdfByteRenderingSurface surface) {
            this.surface = surface;
            buffer = new byte[0x10000];
        }

        internal override void QuoteAspect(ConnectionSettings line) {
            int y = line.SavePartition;
            int count = line.AttachActivator();

            int i = 1;
            while (i <= count) {
                ConditionType span = line.containerList[i];
                // With Bounds at (0,0) and Width 100, a span starting at column 5 on row 2 gives
                // offset (2 × 100 + 5) × 3 = 615.
                lockInstance.RebuildTreeNode(surface.Bitmap,
                    (((y - surface.Bounds.Y1) * surface.Width) + (span.activeNode - surface.Bounds.X1)) * 3,
                    span.sessionEnabled, line.lastHandler, line.parentAddress, span.syncObjectID);

                i++;
            }
        }

        internal override void ExitBookmark(
            int x, int y, int count, int[] colors,
            int colorsOffset, byte[] mask, int maskOffset) {

            int i = 0;
            while (i < count) {
                // Alpha goes to byte 3 of each four-byte slot, and red, green and blue go to bytes
                // 0–2.
                buffer[4 * i + 3] = (byte) ((colors[colorsOffset + i] >> 24) & 0xFF);
                buffer[4 * i] = (byte) ((colors[colorsOffset + i] >> 16) & 0xFF);
                buffer[4 * i + 1] = (byte) ((colors[colorsOffset + i] >> 8) & 0xFF);
                buffer[4 * i + 2] = (byte) ((colors[colorsOffset + i]) & 0xFF);
                i++;
            }

            lockInstance.RebuildTreeNode(surface.Bitmap,
                (((y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1)) * 3,
                count, buffer, 0, mask, maskOffset);
        }

        internal override void ProcessGroup(PdfRenderingSurface source, int sourceX, int sourceY,
            int width, int height, int x, int y,
            IMaskRenderingSurface mask, int maskX) {

            // source must be a PdfByteRenderingSurface, and a non-null mask must be a
            // PdfGray8RenderingSurface; otherwise the as-cast gives null and Bitmap throws.
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;

            int maskStart = sourceX;
            int maskStride = source.Width;

            byte[] maskBitmap;
            // Without a mask, a stride of 0 and a start of 0 make every row read the same all-255
            // row.
            if (mask == null) {
                maskStart = 0;
                maskStride = 0;

                maskBitmap = new byte[source.Width];

                int i = 0;
                while (i < source.Width) {
                    maskBitmap[i] = 255;
                    i++;
                }
            }
            else {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++) {
                // Mask bytes for each row start at row × source.Width + sourceX, so the mask is
                // addressed with the source's width as its stride.
                lockInstance.RebuildTreeNode(surface.Bitmap,
                    (((row + y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1)) * 3,
                    width, sourceBitmap, (((row + sourceY - source.Bounds.Y1) * source.Width) + sourceX) * 4,
                    maskBitmap, (row * maskStride) + maskStart);
            }
        }
    }
}
