/*
 * Draws into a gray-alpha strip surface that stores two bytes per pixel in each row, gray then
 * alpha. SetShape packs a color as (alpha << 8) | gray, with gray the truncated average of R, G
 * and B. RenderScanline blends coverage spans at byte offset (x - X1) * 2. BlendRow converts ARGB
 * ints into a buffer of gray-alpha pairs first. DrawSurface copies another gray-alpha strip
 * surface row by row through an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class StripGrayAlphaSurfaceRenderer : SurfaceRenderer
    {
        GrayAlphaStripRenderingSurface surface;

        byte[] filler;

        const int maxRowLength = 65536;

        internal StripGrayAlphaSurfaceRenderer(GrayAlphaStripRenderingSurface surface)
        {
            this.surface = surface;

            // 65536 pixels of two bytes each, so a BlendRow count must not exceed 65536.
            this.filler = new byte[2 * maxRowLength];
        }

        internal override int SetShape(int color)
        {
            byte alpha = (byte)((color >> 24) & 255);
            byte r = (byte)((color >> 16) & 255);
            byte g = (byte)((color >> 8) & 255);
            byte b = (byte)((color >> 0) & 255);

            // Example: r = 90, g = 60, b = 31 sum to 181, giving 60 after truncation.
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

                // Example: Bounds.X1 = 4 and x = 10 give byte offset 12.
                int xx = (range.x - this.surface.Bounds.X1) * 2;

                blender.BlendGrayAlpha(this.surface.Bitmap[i - this.surface.Bounds.Y1], xx, range.length, job.Color, job.Covers, range.coverOffset);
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

                // Each pixel becomes gray then alpha, in the same order SetShape packs them.
                this.filler[2 * u] = (byte)((r + g + b) / 3);
                this.filler[2 * u + 1] = alpha;
            }

            this.blender.BlendGrayAlpha(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.filler, 0, mask, maskOffset);
        }

        internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface softMask, int softMaskOffset)
        {
            byte[][] bitmap = (source as GrayAlphaStripRenderingSurface).Bitmap;

            int di = sourceX;

            int k = 0;

            // No soft mask

            byte[][] cvs = null;

            // Without a mask, one opaque row sized to the source width is used for every line,
            // read from offset 0.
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
                // Both surfaces use two bytes per pixel, so both column offsets are doubled; the
                // mask column stays in pixels at sourceX.
                this.blender.BlendGrayAlpha(w[u + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, width, bitmap[u + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, cvs[u * k], di);
            }
        }
    }
}
