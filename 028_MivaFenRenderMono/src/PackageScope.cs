/*
 * Composites onto a strip surface of byte rows at three bytes per pixel, so a column starts at
 * byte (col - X1) × 3 in row y - Y1. Spans, ARGB runs unpacked into red, green, blue and alpha
 * bytes in the shared buffer, and rectangles from another byte strip surface read at four bytes
 * per pixel are each passed row by row to lockInstance.RebuildTreeNode.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono {
    internal class PackageScope : TreeNodeProvider {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;
        /// <summary>
        /// 0x40000 bytes is 65536 pixels at four bytes each, the most ExitBookmark's count can
        /// fill.
        /// </summary>
        private const int MaxPixels = 65536;

        internal PackageScope(PdfStripRenderingSurface<byte> surface) {
            this.surface = surface;
            buffer = new byte[0x40000];
        }

        internal override void QuoteAspect(ConnectionSettings line) {
            int y = line.SavePartition;
            int count = line.AttachActivator();

            int i = 1;
            while (i <= count) {
                ConditionType span = line.containerList[i];
                // With X1 = 0, a span at column 7 starts at byte 21 of its row.
                lockInstance.RebuildTreeNode(
                    surface.Bitmap[(y - surface.Bounds.Y1)],
                    ((span.activeNode - surface.Bounds.X1) * 3),
                    span.sessionEnabled, line.lastHandler, line.parentAddress, span.syncObjectID);

                i++;
            }
        }

        internal override void ExitBookmark(
            int x, int y, int count, int[] colors,
            int colorsOffset, byte[] mask, int maskOffset) {

            for (int i = 0; i < count; i++) {
                // Each pixel takes a four-byte slot ordered red, green, blue, alpha.
                buffer[4 * i + 3] = (byte) ((colors[colorsOffset + i] >> 24) & 0xFF);
                buffer[4 * i] = (byte) ((colors[colorsOffset + i] >> 16) & 0xFF);
                buffer[4 * i + 1] = (byte) ((colors[colorsOffset + i] >> 8) & 0xFF);
                buffer[4 * i + 2] = (byte) ((colors[colorsOffset + i]) & 0xFF);
            }

            // The buffer is filled from 0, so it is read from offset 0.
            lockInstance.RebuildTreeNode(
                surface.Bitmap[(y - surface.Bounds.Y1)],
                ((x - surface.Bounds.X1) * 3),
                count, buffer, 0, mask, maskOffset);
        }

        internal override void ProcessGroup(PdfRenderingSurface source, int sourceX, int sourceY,
            int width, int height, int x, int y,
            IMaskRenderingSurface mask, int maskX) {

            // source must be a PdfStripRenderingSurface<byte>, and a non-null mask must be a
            // PdfGray8StripRenderingSurface; otherwise the as-cast gives null and Bitmap throws.
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;

            int maskStart = sourceX;

            int maskRowStep = 0;

            byte[][] maskRows;
            // Without a mask, maskRowStep stays 0, so a single all-255 row serves each destination
            // row.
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

            // Source rows are shifted by sourceY and Bounds.Y1 and read from byte sourceX × 4.
            // Mask rows are indexed by row alone and read from column sourceX.
            for (int row = 0; row < height; row++) {
                lockInstance.RebuildTreeNode(
                    surface.Bitmap[(row + y - surface.Bounds.Y1)],
                    ((x - surface.Bounds.X1) * 3),
                    width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4,
                    maskRows[row * maskRowStep], maskStart);
            }
        }
    }
}
