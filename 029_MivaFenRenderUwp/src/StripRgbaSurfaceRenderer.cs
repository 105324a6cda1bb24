/*
 * Draws into a strip surface of byte rows that stores four bytes per pixel in RGBA order.
 * RenderScanline blends coverage spans at byte offset (x - X1) * 4. BlendRow unpacks ARGB ints
 * into a buffer as red, green, blue, alpha, then blends it. DrawSurface copies another four-byte
 * strip surface row by row through an optional gray mask. Rows are chosen by y - Bounds.Y1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class StripRgbaSurfaceRenderer : SurfaceRenderer
    {
        PdfStripRenderingSurface<byte> surface;

        byte[] filler;

        const int maxRowLength = 65536;

        internal StripRgbaSurfaceRenderer(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;

            // Holds up to 65536 pixels of four bytes each, so a span passed to BlendRow
            // must not be longer.
            this.filler = new byte[4 * maxRowLength];
        }

        internal override void RenderScanline(ScanLine job)
        {
            int i = job.Y;

            int count = job.SpanCount();
            // Spans are read at indices 1 through SpanCount(), so index 0 is not used here.
            for (int k = 1; k <= count; k++)
            {
                ScanlineSpan range = job.Spans[k];

                // Example: Bounds.X1 = 10 and a span at x = 13 give byte offset 12.
                int xx = (range.x - this.surface.Bounds.X1) * 4;

                blender.BlendRgba(this.surface.Bitmap[i - this.surface.Bounds.Y1], xx, range.length, job.Color, job.Covers, range.coverOffset);
            }
        }

        internal override void BlendRow(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
        {
            for (int u = 0; u < count; u++)
            {
                // An ARGB value such as 0x40102030 becomes bytes 16, 32, 48, 64, with alpha last.
                this.filler[4 * u + 3] = (byte)((colors[offset + u] >> 24) & 255);
                this.filler[4 * u] = (byte)((colors[offset + u] >> 16) & 255);
                this.filler[4 * u + 1] = (byte)((colors[offset + u] >> 8) & 255);
                this.filler[4 * u + 2] = (byte)((colors[offset + u] >> 0) & 255);
            }

            this.blender.BlendRgba(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.filler, 0, mask, maskOffset);
        }

        internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface softMask, int softMaskOffset)
        {
            byte[][] bitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;

            int di = sourceX;

            int k = 0;

            // No soft mask

            byte[][] cvs = null;

            // Without a mask, one opaque row sized to the source width is reused for every line,
            // with k = 0 and offset 0.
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
                // Both offsets use four bytes per pixel; mask row u pairs with drawn row u,
                // starting at column sourceX.
                this.blender.BlendRgba(this.surface.Bitmap[u + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, width, bitmap[u + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, cvs[u * k], di);
            }
        }
    }
}
