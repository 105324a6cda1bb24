/*
 * Writes pixels into a BuilderInfo surface kept as one byte array per row, with two bytes per
 * pixel: a luminance byte followed by an alpha byte. Colours arrive as ARGB ints and are reduced
 * to grey by averaging R, G and B with integer division. The row array is chosen with y -
 * Bounds.Y1 and the byte offset within it is (x - Bounds.X1) * 2. queryMap.DisconnectToolbar does
 * the blending for StubHelper spans, for converted ARGB rows and for rows copied from another
 * strip surface under an optional mask.
 */
using System.Drawing;
using System.Drawing.Imaging;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Rasterization;
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class Template : ContextQueue
    {
        private BuilderInfo renderingSurface;
        private byte[] buffer;
        /// <summary>
        /// BuildControl can convert at most 65536 pixels per call, two bytes each.
        /// </summary>
        private const int rowSize = 65536;

        internal Template(BuilderInfo renderingSurface)
        {
            this.renderingSurface = renderingSurface;
            buffer = new byte[rowSize * 2];
        }

        /// <summary>
        /// Packs alpha above luminance in 16 bits, e.g. 0x80FF0000 gives lum (255 + 0 + 0) / 3 = 85
        /// and returns 0x8055.
        /// </summary>
        internal override int SplitSolution(int src)
        {
            byte a = (byte)((src >> 24) & 0xff);
            byte r = (byte)((src >> 16) & 0xff);
            byte g = (byte)((src >> 8) & 0xff);
            byte b = (byte)((src >> 0) & 0xff);
            byte lum = (byte)((r + g + b) / 3);
            return a << 8 | lum;
        }

        internal override void FreeSelection(StubHelper context)
        {
            int row = context.LoadActivator;
            int count = context.DetachControl();

            byte[][] scanLines = renderingSurface.Bitmap;

            for (int xx = 1; xx <= count; xx++)
            {
                ResourceToken lineSegment = context.reasonCount[xx];
                queryMap.DisconnectToolbar(scanLines[row - renderingSurface.Bounds.Y1],
                    (lineSegment.previousFont - renderingSurface.Bounds.X1) * 2,
                    lineSegment.containerToken, context.versionAvailable, context.lastMessage, lineSegment.reasonSet);
            }
        }

        internal override void BuildControl(int container, int y, int count, int[] dataArray, int sessionSet, byte[] clipBufferRef, int olertlSet)
        {
            for (int i = 0; i < count; i++)
            {
                byte alpha = (byte)((dataArray[sessionSet + i] >> 24) & 0xff);
                byte r = (byte)((dataArray[sessionSet + i] >> 16) & 0xff);
                byte g = (byte)((dataArray[sessionSet + i] >> 8) & 0xff);
                byte b = (byte)((dataArray[sessionSet + i] >> 0) & 0xff);
                byte lum = (byte)((r + g + b) / 3);
                // Stored luminance first, then alpha, the reverse of the packed value
                // SplitSolution returns.
                buffer[i * 2] = lum;
                buffer[i * 2 + 1] = alpha;
            }

            byte[][] scanLines = renderingSurface.Bitmap;

            queryMap.DisconnectToolbar(
                scanLines[y - renderingSurface.Bounds.Y1],
                (container - renderingSurface.Bounds.X1) * 2,
                count, buffer, 0, clipBufferRef, olertlSet);
        }

        internal override void CopyTextFile(PdfRenderingSurface renderingSurface,
            int x1, int y1, int x2, int y2,
            int sourceX, int sourceY,
            IMaskRenderingSurface shape,
            int g_pixel)
        {
            byte[][] src = (renderingSurface as BuilderInfo).Bitmap;
            int src_rowstride = x1;
            int shape_rowstride = 0;
            byte[][] shape_Mask_Gen;

            // Without a shape, one all-0xFF mask row, with both shape_rowstride and src_rowstride
            // at 0, serves every copied row from index 0.
            if (shape == null)
            {
                src_rowstride = 0;
                shape_Mask_Gen = new byte[1][];
                shape_Mask_Gen[0] = new byte[renderingSurface.Width];
                for (int ii = 0; ii < shape_Mask_Gen[0].Length; ii++)
                    shape_Mask_Gen[0][ii] = 0xFF;
            }
            else
            {
                // With a shape, copied row i uses mask row i, starting at column x1.
                shape_rowstride = 1;
                shape_Mask_Gen = (shape as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] dest = this.renderingSurface.Bitmap;

            // Copies y2 rows of x2 pixels; source rows start at y1 relative to the source bounds,
            // while the source column offset x1 * 2 is not adjusted by its Bounds.X1.
            for (int i = 0; i < y2; i++)
            {
                queryMap.DisconnectToolbar(
                    dest[i + sourceY - this.renderingSurface.Bounds.Y1],
                    (sourceX - this.renderingSurface.Bounds.X1) * 2,
                    x2, src[i + y1 - renderingSurface.Bounds.Y1], x1 * 2,
                    shape_Mask_Gen[i * shape_rowstride], src_rowstride);
            }
        }
    }
}
