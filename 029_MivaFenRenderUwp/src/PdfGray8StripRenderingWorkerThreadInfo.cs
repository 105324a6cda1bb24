/*
 * Draws into a gray strip surface whose Bitmap holds one byte array per row, indexed from
 * Bounds.Y1. SetShape and BlendRow reduce ARGB colors to a gray value plus alpha, where gray is
 * the truncated average of R, G and B. RenderScanline blends coverage spans into row y - Y1.
 * DrawSurface blends rows of a gray-alpha strip source through an optional mask. Destination
 * columns are passed as x - X1 without scaling, while source columns are doubled to match the two
 * bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class PdfGray8StripRenderingWorkerThreadInfo : SurfaceRenderer
    {
        PdfGray8StripRenderingSurface surface;

        byte[] filler;

        const int maxRowLength = 65536;

        internal PdfGray8StripRenderingWorkerThreadInfo(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;

            // Two bytes per pixel, gray then alpha, for up to 65536 pixels per BlendRow call.
            this.filler = new byte[2 * maxRowLength];
        }

        internal override int SetShape(int color)
        {
            byte alpha = (byte)((color >> 24) & 255);
            byte r = (byte)((color >> 16) & 255);
            byte g = (byte)((color >> 8) & 255);
            byte b = (byte)((color >> 0) & 255);

            // The sum is at most 765, so it fits before dividing; for example r = 200, g = 100, b
            // = 30 gives 110, and with alpha 255 the result is 0xFF6E.
            byte v = (byte)((r + g + b) / 3);

            return (alpha << 8) | v;
        }

        internal override void RenderScanline(ScanLine job)
        {
            int i = job.Y;

            int count = job.SpanCount();
            // Spans are read at indices 1 through SpanCount(), so index 0 is not used here.
            for (int k = 1; k <= count; k++)
            {
                ScanlineSpan range = job.Spans[k];

                blender.BlendGray(this.surface.Bitmap[i - this.surface.Bounds.Y1], range.x - this.surface.Bounds.X1, range.length, job.Color, job.Covers, range.coverOffset);
            }
        }

        internal override void BlendRow(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
        {
            byte alpha, r, g, b;

            for (int u = 0; u < count; u++)
            {
                alpha = (byte)((colors[offset + u] >> 24) & 255);
                r = (byte)((colors[offset + u] >> 16) & 255);
                g = (byte)((colors[offset + u] >> 8) & 255);
                b = (byte)((colors[offset + u] >> 0) & 255);

                this.filler[2 * u] = (byte)((r + g + b) / 3);
                this.filler[2 * u + 1] = alpha;
            }

            byte[][] xx = this.surface.Bitmap;

            this.blender.BlendGray(xx[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.filler, 0, mask, maskOffset);
        }

        internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface softMask, int softMaskOffset)
        {
            byte[][] bitmap = (source as GrayAlphaStripRenderingSurface).Bitmap;

            int di = sourceX;

            // k selects the mask row: 0 reuses the single opaque row for every line, and 1 takes
            // mask row u for drawn row u.
            int k = 0;

            // No soft mask

            byte[][] cvs = null;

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

            byte[][] w = this.surface.Bitmap;
            for (int u = 0; u < height; u++)
            {
                // The mask row is picked by u alone, not by y or sourceY, so mask row 0 lines up
                // with the first drawn row; the mask column starts at sourceX.
                this.blender.BlendGray(w[u + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1), width, bitmap[u + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, cvs[u * k], di);
            }
        }
    }
}
