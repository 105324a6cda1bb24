/*
 * Draws into a byte surface whose Bitmap is one flat array with four bytes per pixel, stored row
 * after row from the Bounds origin. RenderScanline blends solid-color coverage spans. BlendRow
 * unpacks ARGB ints into a reusable buffer before blending, and DrawSurface blends another byte
 * surface row by row through an optional gray mask. Every path finds its start with ((y - Y1) *
 * Width + (x - X1)) * 4.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class PdfByteRenderingWorkerThreadInfo : SurfaceRenderer
    {
        PdfByteRenderingSurface surface;

        byte[] filler;

        const int maxRowLength = 32768;

        internal PdfByteRenderingWorkerThreadInfo(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            // Room for 32768 pixels of four bytes each, so a BlendRow count must not exceed 32768.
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

                // Example: with Bounds X1 = 10, Y1 = 20 and Width = 100, a span at x = 15 on y =
                // 22 starts at ((2 * 100) + 5) * 4 = 820.
                int xx = ((i - this.surface.Bounds.Y1) * this.surface.Width + (range.x - this.surface.Bounds.X1)) * 4;

                blender.BlendRgba(this.surface.Bitmap, xx, range.length, job.Color, job.Covers, range.coverOffset);
            }
        }

        internal override void BlendRow(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
        {
            for (int u = 0; u < count; u++)
            {
                // Bytes are written in the order red, green, blue, alpha; for example 0x80FF0000
                // becomes 255, 0, 0, 128.
                this.filler[4 * u + 3] = (byte)((colors[offset + u] >> 24) & 255);
                this.filler[4 * u] = (byte)((colors[offset + u] >> 16) & 255);
                this.filler[4 * u + 1] = (byte)((colors[offset + u] >> 8) & 255);
                this.filler[4 * u + 2] = (byte)((colors[offset + u] >> 0) & 255);
            }

            this.blender.BlendRgba(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, count, this.filler, 0, mask, maskOffset);
        }

        internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface softMask, int softMaskOffset)
        {
            byte[] bitmap = (source as PdfByteRenderingSurface).Bitmap;

            int di = sourceX;

            int k = source.Width;

            // No soft mask

            byte[] cvs = null;

            // Without a mask, one row of 255s sized to the source width is used, and k = 0 with di
            // = 0 makes every row read it from the start. With a mask, k is the source width, so
            // mask row u starts at u * source.Width + sourceX in the flat mask bitmap.
            if ((object)softMask == null)
            {
                softMaskOffset = 0;

                di = 0;

                k = 0;

                cvs = new byte[source.Width];
                for (int i = 0; i < cvs.Length; i++)
                {
                    cvs[i] = 255;
                }
            }
            else
            {
                cvs = (softMask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int u = 0; u < height; u++)
            {
                this.blender.BlendRgba(this.surface.Bitmap, ((u + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, width, bitmap, ((u + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, cvs, u * k + di);
            }
        }
    }
}
