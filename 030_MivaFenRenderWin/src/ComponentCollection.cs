/*
 * Turns a run of output pixels into packed 32-bit colors. It steps parentId across the run, clamps
 * each sampled position to the image and asks ReplaceStream for a palette index. It then expands
 * that index through a palette of four bytes per entry. This base ReplaceStream returns 0, so
 * without an override every pixel takes entry 0.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Content;
    using MivaFen.Core;

    internal class ComponentCollection : StoreHelper {
        private byte[] palette;

        internal ComponentCollection(PdfVisualImage image, StreamDesigner streamDesigner, byte[] palette, byte alpha) : base(image, streamDesigner,
                                                                                                                              alpha) {
            userData = 1;
            this.palette = palette;
        }

        internal virtual int ReplaceStream(int x, int y) {
            return 0;
        }

        internal override void DisconnectPartition(int[] pixels, int offset, int x, int y, int count) {
            parentId.GenerateToolbar(x + cancelList, y + nextNames, count);
            int width = queryToken.Width;
            int height = queryToken.Height;
            // The body runs before count is tested, so each call writes at least one pixel.
            do {
                int index;
                int sourceX = 0;
                int sourceY = 0;
                parentId.FindComponent(ref sourceX, ref sourceY);
                // Shifting right by 8 divides by 256, so a position of 896 selects column 3.
                int column = sourceX >> 8;
                int row = sourceY >> 8;
                if (column < 0) {
                    column = 0;
                }
                if (column >= width) {
                    column = width - 1;
                }
                if (row < 0) {
                    row = 0;
                }
                if (row >= height) {
                    row = height - 1;
                }
                // Rows are read bottom-up: with height 10, row 2 asks for stored row 7.
                index = ReplaceStream(column, queryToken.Height - row - 1);
                // Entry byte 3 becomes the top byte and bytes 0 to 2 the next three; the bytes
                // don't overlap, so the sum equals a bitwise OR.
                pixels[offset] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                offset++;
                parentId = StreamDesigner.SelectDisk(parentId);
                count--;
            }
            while (count > 0);
        }
    }
}
