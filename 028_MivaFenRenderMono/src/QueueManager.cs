/*
 * Composites gray-and-alpha data onto a flat byte surface. It passes lockInstance.UpdateDrive a
 * destination offset of (row - Y1) × Width + (col - X1), a pixel index that is not scaled by bytes
 * per pixel. Input comes as scan-line spans, ARGB runs converted to gray-alpha pairs in the shared
 * buffer, or rectangles from another flat surface read at two bytes per pixel. SplitWindow gives
 * the same gray and alpha packed into one int.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono {
    internal class QueueManager : TreeNodeProvider {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        /// <summary>
        /// 0x8000 bytes holds 16384 gray-alpha pairs.
        /// </summary>
        private const int MaxPixels = 16384;

        internal QueueManager(PdfByteRenderingSurface surface) {
            this.surface = surface;
            buffer = new byte[0x8000];
        }

        internal override int SplitWindow(int color) {
            byte alpha = (byte) ((color >> 24) & 0xFF);
            byte red = (byte) ((color >> 16) & 0xFF);
            byte green = (byte) ((color >> 8) & 0xFF);
            byte blue = (byte) ((color) & 0xFF);

            byte gray = (byte) ((red + green + blue) / 3);
            // Opaque white 0xFFFFFFFF gives gray 255 and returns 0xFFFF. Alpha 0 always yields a
            // value below 256.
            return (alpha << 8) | gray;
        }

        internal override void QuoteAspect(ConnectionSettings line) {
            int y = line.SavePartition;
            int count = line.AttachActivator();

            // Entries 1 through count of containerList are used; each span supplies its start
            // column, pixel count and source offset.
            int i = 1;
            while (i <= count) {
                ConditionType span = line.containerList[i];
                // With Width 50, Bounds at (0,0), row 4 and column 6, the offset is 4 × 50 + 6 =
                // 206.
                lockInstance.UpdateDrive(surface.Bitmap,
                    (((y - surface.Bounds.Y1) * surface.Width) + (span.activeNode - surface.Bounds.X1)),
                    span.sessionEnabled, line.lastHandler, line.parentAddress, span.syncObjectID);

                i++;
            }
        }

        internal override void ExitBookmark(
            int x, int y, int count, int[] colors,
            int colorsOffset, byte[] mask, int maskOffset) {

            byte red, green, blue, alpha;

            int i = 0;
            while (i < count) {
                alpha = (byte) ((colors[colorsOffset + i] >> 24) & 0xFF);
                red = (byte) ((colors[colorsOffset + i] >> 16) & 0xFF);
                green = (byte) ((colors[colorsOffset + i] >> 8) & 0xFF);
                blue = (byte) ((colors[colorsOffset + i]) & 0xFF);
                // The average truncates, so red 10, green 20 and blue 31 give gray 20.
                buffer[2 * i] = (byte) ((red + green + blue) / 3);

                buffer[(2 * i) + 1] = alpha;
                i++;
            }

            // The buffer still holds pairs of gray and alpha filled from index zero, so the source
            // offset is 0.
            lockInstance.UpdateDrive(surface.Bitmap,
                (((y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1)),
                count, buffer, 0, mask, maskOffset);
        }

        internal override void ProcessGroup(PdfRenderingSurface source, int sourceX, int sourceY,
            int width, int height, int x, int y,
            IMaskRenderingSurface mask, int maskX) {

            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;

            int maskStart = sourceX;
            int maskStride = source.Width;

            byte[] maskBitmap;
            // With no mask, a stride and start of 0 reuse one all-255 row of source.Width bytes
            // for each row.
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

            // The source is read at two bytes per pixel. Row 1 of a 10-wide source at sourceX 3,
            // with Bounds.Y1 0, starts at (1 × 10 + 3) × 2 = 26.
            for (int row = 0; row < height; row++) {
                lockInstance.UpdateDrive(surface.Bitmap,
                    (((row + y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1)),
                    width, sourceBitmap, (((row + sourceY - source.Bounds.Y1) * source.Width) + sourceX) * 2,
                    maskBitmap, (row * maskStride) + maskStart);
            }
        }
    }
}
