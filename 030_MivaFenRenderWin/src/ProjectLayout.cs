/*
 * Writes pixels into a PdfByteRenderingSurface whose bitmap holds 4 bytes per pixel in R, G, B, A
 * order. Each entry point converts a surface coordinate to a byte offset as ((y - Bounds.Y1) *
 * Width + (x - Bounds.X1)) * 4 and leaves the blending to queryMap.AllocateAssistant.
 * FreeSelection handles spans listed in a StubHelper, BuildControl a row of ARGB ints, and
 * CopyTextFile a block copied from another byte surface under an optional shape mask.
 */
using System.Drawing;
using System.Drawing.Imaging;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Rasterization;
using MivaFen.Rendering.Rasterization.Shading;

namespace MivaFen.Render.Win
{
    internal class ProjectLayout : ContextQueue
    {
        private PdfByteRenderingSurface renderingSurface;
        private byte[] buffer;
        /// <summary>
        /// Limits BuildControl to 32768 pixels per call, since buffer holds 4 bytes for each.
        /// </summary>
        private const int rowSize = 32768;

        internal ProjectLayout(PdfByteRenderingSurface renderingSurface)
        {
            this.renderingSurface = renderingSurface;
            buffer = new byte[rowSize * 4];
        }

        internal override void FreeSelection(StubHelper context)
        {
            int row = context.LoadActivator;
            int count = context.DetachControl();

            // Span entries in reasonCount are read from index 1 up to and including count.
            for (int xx = 1; xx <= count; xx++)
            {
                ResourceToken lineSegment = context.reasonCount[xx];
                // E.g. with Bounds at (10,20) and Width 100, a span starting at (15,22) begins at
                // byte ((22-20)*100 + (15-10))*4 = 820.
                queryMap.AllocateAssistant(renderingSurface.Bitmap,
                    ((row - renderingSurface.Bounds.Y1) * renderingSurface.Width + (lineSegment.previousFont - renderingSurface.Bounds.X1)) * 4,
                    lineSegment.containerToken, context.versionAvailable, context.lastMessage, lineSegment.reasonSet);
            }
        }

        internal override void BuildControl(int container, int y, int count, int[] dataArray, int sessionSet, byte[] clipBufferRef, int olertlSet)
        {
            for (int i = 0; i < count; i++)
            {
                // ARGB ints are stored in R,G,B,A order, for example 0x80112233 becomes 11 22 33
                // 80.
                buffer[i * 4 + 3] = (byte)((dataArray[sessionSet + i] >> 24) & 0xff);
                buffer[i * 4 + 0] = (byte)((dataArray[sessionSet + i] >> 16) & 0xff);
                buffer[i * 4 + 1] = (byte)((dataArray[sessionSet + i] >> 8) & 0xff);
                buffer[i * 4 + 2] = (byte)((dataArray[sessionSet + i] >> 0) & 0xff);
            }

            queryMap.AllocateAssistant(renderingSurface.Bitmap,
                ((y - renderingSurface.Bounds.Y1) * renderingSurface.Width + (container - renderingSurface.Bounds.X1)) * 4,
                count, buffer, 0, clipBufferRef, olertlSet);
        }

        internal override void CopyTextFile(PdfRenderingSurface renderingSurface,
            int x1, int y1, int x2, int y2,
            int sourceX, int sourceY,
            IMaskRenderingSurface shape,
            int g_pixel)
        {
            byte[] src = (renderingSurface as PdfByteRenderingSurface).Bitmap;
            int src_rowstride = x1;
            int shape_rowstride = renderingSurface.Width;

            byte[] shape_Mask_Gen;

            // Without a shape, a single all-0xFF row with both strides at zero makes every copied
            // row use the same fully opaque mask from index 0.
            if (shape == null)
            {
                src_rowstride = 0;
                shape_rowstride = 0;
                shape_Mask_Gen = new byte[renderingSurface.Width];
                for (int ii = 0; ii < shape_Mask_Gen.Length; ii++)
                    shape_Mask_Gen[ii] = 0xFF;
            }
            else
            {
                // With a shape, mask row i is read from i * source Width + x1, matching the source
                // columns being copied.
                shape_Mask_Gen = (shape as PdfGray8RenderingSurface).Bitmap;
            }

            // Copies y2 rows of x2 pixels; source rows start at y1 and destination rows at
            // sourceY, each relative to its own surface bounds, while source columns start at x1
            // without subtracting the source Bounds.X1.
            for (int i = 0; i < y2; i++)
            {
                queryMap.AllocateAssistant(this.renderingSurface.Bitmap,
                    ((i + sourceY - this.renderingSurface.Bounds.Y1) * this.renderingSurface.Width + (sourceX - this.renderingSurface.Bounds.X1)) * 4,
                    x2, src, ((i + y1 - renderingSurface.Bounds.Y1) * renderingSurface.Width + x1) * 4,
                    shape_Mask_Gen, i * shape_rowstride + src_rowstride);
            }
        }
    }
}
