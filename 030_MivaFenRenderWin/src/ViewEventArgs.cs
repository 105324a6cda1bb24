/*
 * Writes into a strip surface of bytes, one array per row, with three bytes per destination pixel,
 * so every destination column is multiplied by 3 before wrapperMap.OrderDockingPane. FindTemplate
 * first splits each int color into four bytes in a reusable buffer. SelectDisk copies rows from
 * another byte strip surface, scaling its source column by 4, with an optional gray mask.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ViewEventArgs : ToolbarQueue {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;

        internal ViewEventArgs(PdfStripRenderingSurface<byte> surface) {
            this.surface = surface;
            // The shared buffer holds 262144 bytes at four per color, so one FindTemplate run can
            // be at most 65536 colors long.
            buffer = new byte[262144];
        }

        internal override void GenerateToolbar(AddinHelper span) {
            int y = span.ConnectMemory;
            for (int count = span.ChangePlugin(), i = 1; i <= count; i++) {
                DockingPaneSite cell = span.nameHandle[i];
                // With lastFont 15 and Bounds.X1 10, the cell starts at byte (15-10)*3 = 15 of its
                // row.
                wrapperMap.OrderDockingPane(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                    (cell.lastFont - this.surface.Bounds.X1) * 3, cell.lastPath, span.pathSet, span.handlerInstance, cell.wrapperCount);
            }
        }

        internal override void FindTemplate(int x, int y, int length, int[] colors, int colorOffset, byte[] mask,
                                            int maskOffset) {
            for (int i = 0; i < length; i++) {
                // Per color, bits 24-31 go to the fourth byte and bits 16-23, 8-15 and 0-7 to the
                // first three, in that order.
                this.buffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 255);
                this.buffer[4 * i] = (byte)(colors[colorOffset + i] >> 16 & 255);
                this.buffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 255);
                this.buffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 255);
            }
            // Destination column is scaled by 3 for three bytes per pixel; the buffer is filled
            // from 0, so it is read from 0.
            this.wrapperMap.OrderDockingPane(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3,
                length, this.buffer, 0, mask, maskOffset);
        }

        internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                                          int destX, int destY, IMaskRenderingSurface mask, int maskX) {
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // Without a mask, one row of 255s as wide as the source serves every row because
            // maskRowStep stays 0, and maskOffset is reset to 0 for that new row.
            if (mask == null) {
                maskOffset = 0;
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
            for (int row = 0; row < height; row++) {
                this.wrapperMap.OrderDockingPane(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3,
                    width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
}
