/*
 * Composites gray-and-alpha data onto a flat byte surface at offset ((row - Y1) × Width + (col -
 * X1)) × 2. Spans, ARGB runs converted to gray by averaging, and rectangles from another flat
 * surface read at two bytes per pixel all go through lockInstance.DetachPage one row at a time.
 * SplitWindow packs a single color the same way into one int.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono {
    internal class OptionsSite : TreeNodeProvider {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        /// <summary>
        /// 0x8000 bytes is 16384 pixels at two bytes each.
        /// </summary>
        private const int MaxPixels = 16384;

        internal OptionsSite(PdfByteRenderingSurface surface) {
            this.surface = surface;
            buffer = new byte[0x8000];
        }

        internal override int SplitWindow(int color) {
            byte alpha = (byte) ((color >> 24) & 0xFF);
            byte red = (byte) ((color >> 16) & 0xFF);
            byte green = (byte) ((color >> 8) & 0xFF);
            byte blue = (byte) ((color) & 0xFF);

            byte gray = (byte) ((red + green + blue) / 3);
            // Alpha sits above gray. Alpha 128 with red 30, green 60 and blue 90 gives gray 60 and
            // returns (128 << 8) | 60 = 32828.
            return (alpha << 8) | gray;
        }

        internal override void QuoteAspect(ConnectionSettings line) {
            int y = line.SavePartition;
            int count = line.AttachActivator();

            int i = 1;
            // containerList is read from 1 to count inclusive, so index 0 is skipped.
            while (i <= count) {
                ConditionType span = line.containerList[i];
                // For Width 200, Bounds at (0,0), row 3 and span start 10, the destination offset
                // is (3 × 200 + 10) × 2 = 1220.
                lockInstance.DetachPage(surface.Bitmap,
                    (((y - surface.Bounds.Y1) * surface.Width) + (span.activeNode - surface.Bounds.X1)) * 2,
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
                // Integer division truncates, so red 1, green 1 and blue 2 give gray 1.
                buffer[2 * i] = (byte) ((red + green + blue) / 3);

                buffer[(2 * i) + 1] = alpha;
                i++;
            }

            // count must stay at or below 16384; the buffer is filled and read from index 0.
            lockInstance.DetachPage(surface.Bitmap,
                (((y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1)) * 2,
                count, buffer, 0, mask, maskOffset);
        }

        internal override void ProcessGroup(PdfRenderingSurface source, int sourceX, int sourceY,
            int width, int height, int x, int y,
            IMaskRenderingSurface mask, int maskX) {

            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;

            int maskStart = sourceX;
            int maskStride = source.Width;

            byte[] maskBitmap;
            // Without a mask, an all-255 row with stride and start of 0 is reused for every row.
            if (mask == null) {
                maskStart = 0;
                maskStride = 0;

                maskBitmap = new byte[source.Width];

                for (int i = 0; i < maskBitmap.Length; i++) {
                    maskBitmap[i] = 255;
                }
            }
            else {
                // A non-null mask must be a PdfGray8RenderingSurface or Bitmap throws. It is
                // indexed at row × source.Width + sourceX, so it is addressed with the source's
                // width.
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++) {
                // The source offset is scaled by 2 to match the two-byte pixels, the same as the
                // destination offset.
                lockInstance.DetachPage(surface.Bitmap,
                    (((row + y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1)) * 2,
                    width, sourceBitmap, (((row + sourceY - source.Bounds.Y1) * source.Width) + sourceX) * 2,
                    maskBitmap, (row * maskStride) + maskStart);
            }
        }
    }
}
