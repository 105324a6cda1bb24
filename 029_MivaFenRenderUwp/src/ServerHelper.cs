/*
 * Draws into a 32-bit strip surface stored as bytes, four per pixel, in R, G, B, A order, through
 * the inherited uriList.ChangePage. Scanline runs, colour spans and surface-to-surface blits find
 * the target row by subtracting Bounds.Y1 and a byte offset by subtracting Bounds.X1 and
 * multiplying by 4. ConnectEditor first unpacks ARGB ints into the shared lineBuffer, so one
 * instance must not run two spans at the same time.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Graphics;
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
    //>>>>>>>>>>>>>>>>>>
    // 32-bit RGBA
    //>>>>>>>>>>>>>>>>>>
    internal class ServerHelper : AssistantEventArgs
    {
        private PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// Scratch row reused by each ConnectEditor call, four bytes per pixel.
        /// </summary>
        private byte[] lineBuffer;
        /// <summary>
        /// Pixel capacity of lineBuffer (65536); a longer span indexes past the buffer.
        /// </summary>
        private const int BufferPixels = 256 * 256;

        internal ServerHelper(PdfStripRenderingSurface<byte> targetSurface)
        {
            surface = targetSurface;
            lineBuffer = new byte[BufferPixels * 4];
        }

        internal override void ToggleControl(WindowProvider scanline)
        {
            int y = scanline.AddTeltanex;
            int num_of_scanline = scanline.ShowDrive();

            for (int x = 1; x <= num_of_scanline; x++)
            {
                Addin run = scanline.urlID[x];
                // Byte offset is four per pixel: a run at x = 110 with Bounds.X1 = 100 starts at
                // byte 40.
                uriList.ChangePage(surface.Bitmap[y - surface.Bounds.Y1], (run.captionPosition - surface.Bounds.X1) * 4, run.syncObject, scanline.currentVersion, scanline.lastHandler, run.nextTimer);
            }
        }

        internal override void ConnectEditor(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Reorders ARGB into R, G, B, A bytes. Example: 0x80FF4020 is written as FF 40 20 80.
            for (int a = 0; a < count; a++)
            {
                this.lineBuffer[4 * a + 3] = (byte)((colors[colorOffset + a] >> 24) & 255);
                this.lineBuffer[4 * a + 0] = (byte)((colors[colorOffset + a] >> 16) & 255);
                this.lineBuffer[4 * a + 1] = (byte)((colors[colorOffset + a] >> 8) & 255);
                this.lineBuffer[4 * a + 2] = (byte)((colors[colorOffset + a]) & 255);
            }

            this.uriList.ChangePage(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void PublishFunction(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] rgba = (source as PdfStripRenderingSurface<byte>).Bitmap;
            // y is the mask column offset: sourceX with a mask, 0 without one.
            int y = sourceX;

            int inc = 0;
            byte[][] a;

            // With no mask, one opaque row as wide as the source serves every row (step 0). With a
            // mask, row r reads mask row r (step 1).
            if (null == mask)
            {
                maskOffset = 0;
                y = 0;
                a = new byte[1][];

                a[0] = new byte[source.Width];

                for (int q = 0; q < a[0].Length; q++)
                {
                    a[0][q] = 255;
                }
            }
            else
            {
                inc = 1;
                a = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int r = 0; r < height; r++)
            {
                // Source and destination columns are both scaled by 4, each relative to its own
                // surface's Bounds.
                this.uriList.ChangePage(this.surface.Bitmap[r + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, rgba[r + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, a[r * inc], y);
            }
        }

    }// CLASS
}
