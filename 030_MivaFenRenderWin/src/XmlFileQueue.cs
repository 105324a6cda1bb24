/*
 * Writes into a byte surface held as one flat array with three bytes per destination pixel, so
 * each offset is (row*Width + column)*3 after subtracting the bounds origin. FindTemplate splits
 * each int color into four bytes in a reusable buffer before wrapperMap.OrderDockingPane writes
 * them. SelectDisk copies rows from another flat byte surface, scaling its offsets by 4, with an
 * optional gray mask.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Rendering.RenderingSurfaces;

    internal class XmlFileQueue : ToolbarQueue {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;

        internal XmlFileQueue(PdfByteRenderingSurface surface) {
            this.surface = surface;
            // 65536 bytes at four per color cap one FindTemplate run at 16384 colors.
            buffer = new byte[65536];
        }

        internal override void GenerateToolbar(AddinHelper span) {
            int y = span.ConnectMemory;
            for (int count = span.ChangePlugin(), i = 1; i <= count; i++) {
                DockingPaneSite cell = span.nameHandle[i];
                // Row 2 of a Width 10 surface at column 3, with origin 0,0, starts at byte
                // (2*10+3)*3 = 69.
                wrapperMap.OrderDockingPane(this.surface.Bitmap,
                                          ((y - this.surface.Bounds.Y1) * this.surface.Width + (cell.lastFont - this.surface.Bounds.X1)) * 3,
                                            cell.lastPath, span.pathSet, span.handlerInstance, cell.wrapperCount);
            }
        }

        internal override void FindTemplate(int x, int y, int length, int[] colors, int colorOffset, byte[] mask,
                                            int maskOffset) {
            for (int i = 0; i < length; i++) {
                // Per color, bits 24-31 go to the fourth byte and bits 16-23, 8-15 and 0-7 to the
                // first three; the buffer is filled from 0 and passed with offset 0.
                this.buffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 255);
                this.buffer[4 * i] = (byte)(colors[colorOffset + i] >> 16 & 255);
                this.buffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 255);
                this.buffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 255);
            }
            this.wrapperMap.OrderDockingPane(this.surface.Bitmap,
                ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3, length, this.buffer, 0, mask, maskOffset);
        }

        internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                                          int destX, int destY, IMaskRenderingSurface mask, int maskX) {
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;
            // Without a mask, one row of 255s as wide as the source, with stride 0, serves every
            // row; with a mask, copy row r reads index r*source.Width+sourceX.
            if (mask == null) {
                maskOffset = 0;
                maskStride = 0;
                maskPixels = new byte[source.Width];
                for (int i = 0; i < source.Width; i++) {
                    maskPixels[i] = 255;
                }
            }
            else {
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; row++) {
                this.wrapperMap.OrderDockingPane(this.surface.Bitmap,
                    ((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 3, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4,
                    maskPixels, row * maskStride + maskOffset);
            }
        }
    }
}
