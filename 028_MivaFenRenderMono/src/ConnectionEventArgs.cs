/*
 * Composites gray-and-alpha data onto a strip surface whose Bitmap is one byte array per row.
 * Scan-line spans, runs of ARGB colors and rectangles from another strip surface each become
 * per-row calls to lockInstance.UpdateDrive, with coordinates shifted by Bounds.X1 and Bounds.Y1
 * to index the arrays. Colors turn gray by averaging red, green and blue. The one shared buffer
 * holds a converted run only until the next ExitBookmark call overwrites it.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono {
    internal class ConnectionEventArgs : TreeNodeProvider {
        private PdfGray8StripRenderingSurface surface;
        private byte[] buffer;
        /// <summary>
        /// The buffer holds MaxPixels pixels at two bytes each: 65536 × 2 = 0x20000, which is the
        /// most ExitBookmark's count can fill.
        /// </summary>
        private const int MaxPixels = 65536;

        internal ConnectionEventArgs(PdfGray8StripRenderingSurface surface) {
            this.surface = surface;
            buffer = new byte[0x20000];
        }

        internal override int SplitWindow(int color) {
            // Alpha goes in bits 8–15 and gray in bits 0–7. For example, 0xFF00FF00 gives gray (0
            // + 255 + 0) / 3 = 85 and returns 0xFF55.
            byte alpha = (byte) ((color >> 24) & 0xFF);
            byte red = (byte) ((color >> 16) & 0xFF);
            byte green = (byte) ((color >> 8) & 0xFF);
            byte blue = (byte) ((color) & 0xFF);

            byte gray = (byte) ((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void QuoteAspect(ConnectionSettings line) {
            int y = line.SavePartition;
            int count = line.AttachActivator();

            // Entries 1 through count are used; each span passes its pixel count and its start
            // offset in the line's parentAddress data.
            int i = 1;
            ConditionType span;
            byte[][] rows = surface.Bitmap;
            while (i <= count) {
                span = line.containerList[i];
                lockInstance.UpdateDrive(
                    rows[(y - surface.Bounds.Y1)],
                    (span.activeNode - surface.Bounds.X1),
                    span.sessionEnabled, line.lastHandler, line.parentAddress, span.syncObjectID);

                i++;
            }
        }

        internal override void ExitBookmark(
            int x, int y, int count, int[] colors,
            int colorsOffset, byte[] mask, int maskOffset) {

            byte red, green, blue, alpha;
            byte[][] rows;

            for (int i = 0; i < count; i++) {
                alpha = (byte) ((colors[colorsOffset + i] >> 24) & 0xFF);
                red = (byte) ((colors[colorsOffset + i] >> 16) & 0xFF);
                green = (byte) ((colors[colorsOffset + i] >> 8) & 0xFF);
                blue = (byte) ((colors[colorsOffset + i]) & 0xFF);
                // Pixel i lands at buffer[2i] as gray and buffer[2i+1] as alpha, so the run is
                // read back as interleaved pairs.
                buffer[2 * i] = (byte) ((red + green + blue) / 3);

                buffer[(2 * i) + 1] = alpha;
            }

            rows = surface.Bitmap;
            // The buffer is filled from index 0, so the offset passed into it is 0.
            lockInstance.UpdateDrive(
                rows[(y - surface.Bounds.Y1)],
                (x - surface.Bounds.X1),
                count, buffer, 0, mask, maskOffset);
        }

        internal override void ProcessGroup(PdfRenderingSurface source, int sourceX, int sourceY,
            int width, int height, int x, int y,
            IMaskRenderingSurface mask, int maskX) {

            // source must be a PackageHelper, and a non-null mask must be a
            // PdfGray8StripRenderingSurface; otherwise the as-cast yields null and reading Bitmap
            // throws.
            byte[][] sourceRows = (source as PackageHelper).Bitmap;
            int maskStart = sourceX;

            int maskRowStep = 0;

            byte[][] maskRows;
            // With no mask, maskRowStep and maskStart stay 0, so one all-255 row as wide as the
            // source serves every row.
            if (mask == null) {
                maskStart = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];

                for (int i = 0; i < maskRows[0].Length; i++) {
                    maskRows[0][i] = 255;
                }
            }
            else {
                maskRowStep = 1;

                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] rows = surface.Bitmap;

            // The destination row is row + y and the source row is row + sourceY, each shifted by
            // its bounds. The source is read from sourceX × 2, and the mask row is row ×
            // maskRowStep.
            for (int row = 0; row < height; row++) {
                lockInstance.UpdateDrive(
                    rows[(row + y - surface.Bounds.Y1)],
                    (x - surface.Bounds.X1),
                    width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 2,
                    maskRows[row * maskRowStep], maskStart);
            }
        }
    }
}
