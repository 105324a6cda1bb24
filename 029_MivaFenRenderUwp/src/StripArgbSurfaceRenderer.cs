/*
 * Draws into a strip surface whose rows are int arrays holding one packed ARGB value per pixel.
 * Because of that, every offset is a plain pixel column x - X1 with no byte scaling. BlendRow
 * passes the caller's color array straight to the blender, with no unpacking buffer. DrawSurface
 * expects the source to be an int strip surface as well.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class StripArgbSurfaceRenderer : SurfaceRenderer
    {
        PdfStripRenderingSurface<int> surface;

        internal StripArgbSurfaceRenderer(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void RenderScanline(ScanLine job)
        {
            int i = job.Y;

            int count = job.SpanCount();
            // Spans are read at indices 1 through SpanCount(), so index 0 is not used here.
            for (int k = 1; k <= count; k++)
            {
                ScanlineSpan range = job.Spans[k];

                blender.BlendRgba(this.surface.Bitmap[i - this.surface.Bounds.Y1], range.x - this.surface.Bounds.X1, range.length, job.Color, job.Covers, range.coverOffset);
            }
        }

        internal override void BlendRow(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
        {
            // colors and offset are passed through unchanged, since the row format is already
            // packed ints.
            this.blender.BlendRgba(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, offset, mask, maskOffset);
        }

        internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface softMask, int softMaskOffset)
        {
            int[][] bitmap = (source as PdfStripRenderingSurface<int>).Bitmap;

            int di = sourceX;

            int k = 0;

            // No soft mask

            byte[][] cvs = null;

            // Without a mask, a single row of 255s sized to the source width is reused for every
            // line.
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
                // Source and destination offsets are both pixel columns; mask row u goes with
                // drawn row u, starting at column sourceX.
                this.blender.BlendRgba(this.surface.Bitmap[u + y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, width, bitmap[u + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, cvs[u * k], di);
            }
        }
    }
}
