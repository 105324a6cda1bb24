/*
 * Writes gray-and-alpha pixels into a byte surface held as one flat array. A pixel is addressed as
 * row times surface Width plus column, after subtracting the bounds origin. FindComponent and
 * FindTemplate reduce ARGB colors to the integer mean of red, green and blue plus the alpha byte.
 * FindTemplate stages these as gray,alpha pairs in a reusable buffer before
 * wrapperMap.ConnectActivity writes them. SelectDisk copies rows from another flat byte surface,
 * with its source offset scaled by 2.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ViewQueue : ToolbarQueue {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;

        internal ViewQueue(PdfByteRenderingSurface surface) {
            this.surface = surface;
            // 32768 bytes at two per color cap one FindTemplate run at 16384 colors.
            buffer = new byte[32768];
        }

        internal override int FindComponent(int argb) {
            byte alpha = (byte)(argb >> 24 & 255);
            byte red = (byte)(argb >> 16 & 255);
            byte green = (byte)(argb >> 8 & 255);
            byte blue = (byte)(argb & 255);
            // The mean of three bytes is at most 765/3 = 255, so it fits a byte; 0x80FF0000 gives
            // gray 85, alpha 128 and a result of 0x8055.
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void GenerateToolbar(AddinHelper span) {
            int y = span.ConnectMemory;
            for (int count = span.ChangePlugin(), i = 1; i <= count; i++) {
                DockingPaneSite cell = span.nameHandle[i];
                // Row 5 of a surface with Y1 0, X1 0 and Width 100, at column 7, is flat index
                // 507.
                wrapperMap.ConnectActivity(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (cell.lastFont - this.surface.Bounds.X1),
                    cell.lastPath, span.pathSet, span.handlerInstance, cell.wrapperCount);
            }
        }

        internal override void FindTemplate(int x, int y, int length, int[] colors, int colorOffset, byte[] mask,
                                            int maskOffset) {
            {
                for (int i = 0; i < length; i++) {
                    byte alpha = (byte)(colors[colorOffset + i] >> 24 & 255);
                    byte red = (byte)(colors[colorOffset + i] >> 16 & 255);
                    byte green = (byte)(colors[colorOffset + i] >> 8 & 255);
                    byte blue = (byte)(colors[colorOffset + i] & 255);
                    byte gray = (byte)((red + green + blue) / 3);
                    buffer[2 * i] = gray;
                    buffer[2 * i + 1] = alpha;
                }
            }
            // The buffer offset passed is 0, matching where the buffer was filled from.
            this.wrapperMap.ConnectActivity(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), length,
                this.buffer, 0, mask, maskOffset);
        }

        internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                                          int destX, int destY, IMaskRenderingSurface mask, int maskX) {
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;
            // Without a mask, one row of 255s with stride 0 serves every row; with a mask, copy
            // row r reads mask index r*source.Width+sourceX.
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
                this.wrapperMap.ConnectActivity(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width,
                    sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskPixels, row * maskStride + maskOffset);
            }
        }
    }
}
