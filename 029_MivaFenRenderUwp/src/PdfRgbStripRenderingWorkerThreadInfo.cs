/*
 * Draws into a strip surface of byte rows that stores three bytes per pixel, as the destination
 * columns are multiplied by 3. The colors it is fed are four-byte RGBA. BlendRow unpacks ARGB ints
 * into a buffer as red, green, blue, alpha, and DrawSurface reads source rows at four bytes per
 * pixel. Each row is chosen by y - Bounds.Y1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class PdfRgbStripRenderingWorkerThreadInfo : SurfaceRenderer
    {
        PdfStripRenderingSurface<byte> surface;

        byte[] filler;

        const int maxRowLength = 65536;

        internal PdfRgbStripRenderingWorkerThreadInfo(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;

            // Four bytes per pixel for up to 65536 pixels, though the destination takes three per
            // pixel.
            this.filler = new byte[4 * maxRowLength];
        }

        internal override void RenderScanline(ScanLine job)
        {
            int i = job.Y;

            int count = job.SpanCount();
            for (int k = 1; k <= count; k++)
            {
                ScanlineSpan range = job.Spans[k];

                // Example: Bounds.X1 = 10 and a span at x = 15 give byte offset 15.
                int xx = (range.x - this.surface.Bounds.X1) * 3;

                blender.BlendRgb(this.surface.Bitmap[i - this.surface.Bounds.Y1], xx, range.length, job.Color, job.Covers, range.coverOffset);
            }
        }

        internal override void BlendRow(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
        {
            for (int u = 0; u < count; u++)
            {
                // Alpha goes last, so the buffer holds RGBA order for the blender.
                this.filler[4 * u + 3] = (byte)((colors[offset + u] >> 24) & 255);
                this.filler[4 * u] = (byte)((colors[offset + u] >> 16) & 255);
                this.filler[4 * u + 1] = (byte)((colors[offset + u] >> 8) & 255);
                this.filler[4 * u + 2] = (byte)((colors[offset + u] >> 0) & 255);
            }

            this.blender.BlendRgb(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.filler, 0, mask, maskOffset);
        }

        internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface softMask, int softMaskOffset)
        {
            byte[][] bitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;

            int di = sourceX;

            int k = 0;

            // No soft mask

            byte[][] cvs = null;

            // Without a mask, one opaque row sized to the source width stands in and is reused for
            // every line (k = 0, offset 0).
            if ((object)softMask == null)
            {
                softMaskOffset = 0;

                di = 0;

                cvs = new byte[1][];
                cvs[0] = new byte[source.Width];

                for (int i = 0; i < cvs[0].Length; i++)
                {
                    cvs[0][i] = 255;
                }
            }
            else
            {
                k = 1;

                cvs = (softMask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int u = 0; u < height; u++)
            {
                // The destination offset uses 3 bytes per pixel and the source offset uses 4; mask
                // row u pairs with drawn row u.
                this.blender.BlendRgb(this.surface.Bitmap[u + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, width, bitmap[u + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, cvs[u * k], di);
            }
        }
    }
}
