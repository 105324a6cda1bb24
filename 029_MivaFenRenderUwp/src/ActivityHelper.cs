/*
 * Draws into a two-byte-per-pixel memory surface (MemoryToken) for the rasterizer: one gray byte
 * followed by one alpha byte. Filled scanline runs, span colour arrays and blits from another
 * surface of the same kind all become calls to the inherited uriList.BuildStub, one per run or
 * row. Before each call the code finds the target row by subtracting the surface's Bounds.Y1 and a
 * byte offset by subtracting Bounds.X1 and doubling. ConnectEditor first packs its ARGB colours
 * into the shared lineBuffer, so calls on one instance must not overlap.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Graphics;
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
    //>>>>>>>>>>>>>>>>>
    // GrayAlpha
    //>>>>>>>>>>>>>>>>>
    internal class ActivityHelper : AssistantEventArgs
    {
        /// <summary>
        /// Target surface; its Bitmap holds one byte array per row, starting at row Bounds.Y1.
        /// </summary>
        private MemoryToken surface;
        /// <summary>
        /// Scratch row reused by every ConnectEditor call, holding gray/alpha byte pairs.
        /// </summary>
        private byte[] lineBuffer;
        /// <summary>
        /// Pixel capacity of lineBuffer (65536); a span longer than this runs past the end of the
        /// buffer.
        /// </summary>
        private const int BufferPixels = 256 * 256;

        internal ActivityHelper(MemoryToken targetSurface)
        {
            surface = targetSurface;
            lineBuffer = new byte[BufferPixels * 2];
        }

        /// <summary>
        /// Packs an ARGB int into alpha in bits 8-15 and gray in bits 0-7, gray being the truncated
        /// mean of R, G and B. Example: 0x80FF0000 gives alpha 128 and gray 255/3 = 85, so 0x8055.
        /// The &amp; 255 masks drop the sign bits that &gt;&gt; copies from a negative int.
        /// </summary>
        internal override int ProcessXmlFile(int color)
        {
            byte alpha = (byte)((color >> 24) & 255);
            byte red = (byte)((color >> 16) & 255);
            byte green = (byte)((color >> 8) & 255);
            byte blue = (byte)((color) & 255);

            byte g = (byte)((red + green + blue) / 3);

            return (alpha << 8) | g;
        }

        internal override void ToggleControl(WindowProvider scanline)
        {
            int y = scanline.AddTeltanex;
            int num_of_scanline = scanline.ShowDrive();

            // Runs are read from urlID starting at index 1, up to and including the count from
            // ShowDrive.
            for (int x = 1; x <= num_of_scanline; x++)
            {
                Addin run = scanline.urlID[x];
                // Offsets are in bytes, two per pixel: with Bounds.X1 = 100, a run at x = 110
                // starts at byte 20.
                uriList.BuildStub(surface.Bitmap[y - surface.Bounds.Y1], (run.captionPosition - surface.Bounds.X1) * 2, run.syncObject, scanline.currentVersion, scanline.lastHandler, run.nextTimer);
            }
        }

        internal override void ConnectEditor(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Turns each ARGB colour into a gray/alpha pair, using the same mean as
            // ProcessXmlFile; pixel a goes to bytes 2a and 2a+1.
            for (int a = 0; a < count; a++)
            {
                byte A = (byte)((colors[colorOffset + a] >> 24) & 255);
                byte R = (byte)((colors[colorOffset + a] >> 16) & 255);
                byte G = (byte)((colors[colorOffset + a] >> 8) & 255);
                byte B = (byte)((colors[colorOffset + a]) & 255);
                this.lineBuffer[2 * a + 0] = (byte)((R + G + B) / 3);
                this.lineBuffer[2 * a + 1] = A;
            }

            byte[][] rasterLine = this.surface.Bitmap;
            this.uriList.BuildStub(rasterLine[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void PublishFunction(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] ga = (source as MemoryToken).Bitmap;
            // y holds the mask's column offset, not a row number; it is set to 0 below when there
            // is no mask.
            int y = sourceX;

            int alpha = 0;

            byte[][] a;
            // With no mask, one row of 255s is built as wide as the source, and the row step stays
            // 0, so every row reuses that fully opaque row.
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
                // With a mask the row step is 1, so destination row r is paired with mask row r.
                alpha = 1;
                a = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] rasterLine = this.surface.Bitmap;
            for (int r = 0; r < height; r++)
            {
                // Source rows are found by subtracting the source's own Bounds.Y1, and source
                // columns by its Bounds.X1, both doubled to bytes the same way as the destination.
                this.uriList.BuildStub(rasterLine[r + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, ga[r + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, a[r * alpha], y);
            }
        }

    } // CLASS
}
