/*
 * Draws gray-plus-alpha pixels onto a gray strip surface whose Bitmap holds one byte array per
 * row. Each path picks the destination row by subtracting Bounds.Y1, passes the column relative to
 * Bounds.X1 and calls @lock.GenerateActivity. ExtractOutline first packs ARGB ints into gray and
 * alpha pairs. ConnectToolbox copies rows from a two-byte source strip through an optional mask.
 */
using MivaFen.Render.Win;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class DialogLoader : WindowList
    {
        private readonly PdfGray8StripRenderingSurface surface;
        /// <summary>
        /// Two bytes per pixel: 131072 bytes hold BufferPixels (65536) pixels, the limit for one
        /// ExtractOutline run.
        /// </summary>
        private readonly byte[] buffer;
        private const int BufferPixels = 65536;

        internal DialogLoader(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            this.buffer = new byte[131072];
        }

        internal override int DisconnectControl(int color)
        {
            byte alpha = (byte)((color >> 0x18) & 0xff);
            byte red = (byte)((color >> 0x10) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)(color & 0xff);
            byte gray = (byte)((((red + green) + blue) / 3));
            // Alpha goes in bits 8 to 15 and the truncated mean in bits 0 to 7; red 100, green 101
            // and blue 102 give gray 101.
            return ((alpha << 8) | gray);
        }

        internal override void FindFunction(ServerDesigner scanline)
        {
            int y = scanline.PrintToolbar;
            int count = scanline.DisposeAddin();
            for (int i = 1; i <= count; i++)
            {
                QueueFactory segment = scanline.containerAvailable[i];
                byte[][] rows = this.surface.Bitmap;
                // The column passed is a pixel index within the row, with no byte scaling.
                @lock.GenerateActivity(rows[(y - this.surface.Bounds.Y1)], (segment.activeMessage - this.surface.Bounds.X1), segment.nextReason, scanline.nodeDisposed, scanline.childFont, segment.activeLock);
            }
        }

        internal override void ExtractOutline(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            byte blue, red, green, alpha;
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 0x18) & 0xff);
                red = (byte)((colors[colorOffset + i] >> 0x10) & 0xff);
                green = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                blue = (byte)(colors[colorOffset + i] & 0xff);
                // The buffer is filled from index 0 and is read back starting at index 0.
                this.buffer[2 * i] = (byte)(((red + green) + blue) / 3);
                this.buffer[(2 * i) + 1] = alpha;
            }
            byte[][] rows = this.surface.Bitmap;
            this.@lock.GenerateActivity(rows[(y - this.surface.Bounds.Y1)], (x - this.surface.Bounds.X1), count, this.buffer, 0, mask, maskOffset);
        }

        internal override void ConnectToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskRow)
        {
            // Source rows are one byte array each; sourceX << 1 turns the column into a byte index
            // at two bytes per pixel.
            byte[][] sourceRows = ((DriveCollection)source).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // Without a mask, maskStep 0 keeps every row on a single 0xff row; with one, mask row
            // j is used.
            if (maskSurface == null)
            {
                maskRow = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 0xff;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }
            // The destination row array is read once, before the loop.
            byte[][] rows = this.surface.Bitmap;
            for (int j = 0; j < height; j++)
            {
                this.@lock.GenerateActivity(rows[(j + destY - this.surface.Bounds.Y1)], (destX - this.surface.Bounds.X1), width, sourceRows[(j + sourceY - source.Bounds.Y1)], sourceX << 1, maskRows[j * maskStep], maskX);
            }
        }
    }
}
