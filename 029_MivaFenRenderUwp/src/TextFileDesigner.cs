/*
 * Writes into a PdfByteRenderingSurface as gray with alpha, two bytes per pixel, row-major with
 * stride Width from Bounds.X1 and Y1. Colors are reduced to the plain mean of red, green and blue,
 * both in ReduceCommand and when InsertAssembly repacks a run of pixels. AllocateTreeNode,
 * InsertAssembly and FreePane all hand rows to cancelMap.CheckToolbox, with offsets counted two
 * bytes per pixel.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Renderer;

namespace MivaFen.Render.Uwp
{
    internal class TextFileDesigner : ImageType
    {
        private readonly PdfByteRenderingSurface target;
        private byte[] pixelBuffer;
        private const int MaxPixels = 1 << 14;

        internal TextFileDesigner(PdfByteRenderingSurface surface)
        {
            target = surface;
            // Two bytes per pixel, gray then alpha, so InsertAssembly takes at most MaxPixels
            // (16384) pixels per call.
            pixelBuffer = new byte[2 * MaxPixels];
        }

        /// <summary>
        /// Packs alpha above gray. Example: alpha 128, red 200, green 100, blue 30 gives gray 330 /
        /// 3 = 110 and the result (128 &lt;&lt; 8) | 110 = 32878.
        /// </summary>
        internal override int ReduceCommand(int color)
        {
            var alpha = (byte)((color >> 24) & 0xff);
            var red = (byte)((color >> 16) & 0xff);
            var green = (byte)((color >> 8) & 0xff);
            var blue = (byte)((color) & 0xff);
            var gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | (int)gray;
        }

        internal override void AllocateTreeNode(EmulatorService scanline)
        {
            int y = scanline.ShowWindow;
            int len = scanline.AttachNode();
            for (int i = 1; i <= len; ++i)
            {
                var span = scanline.previousColor[i];
                // Spans come from indices 1 through the AttachNode count, and span.timer serves as
                // the x of each.
                cancelMap.CheckToolbox(target.Bitmap, 2 * ((int)(y - target.Bounds.Y1) * target.Width + span.timer - target.Bounds.X1), span.nextContainer, scanline.firstQuery, scanline.rootQuery, span.valuesMap);
            }
        }

        internal override void InsertAssembly(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            unchecked
            {
                for (int i = 0; i < count; i++)
                {
                    byte alpha = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                    byte red = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                    byte green = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                    byte blue = (byte)((pixels[pixelOffset + i]) & 0xff);
                    // The unweighted mean of three bytes is at most 255, so it always fits in a
                    // byte.
                    pixelBuffer[2 * i] = (byte)((red + green + blue) / 3);
                    pixelBuffer[2 * i + 1] = (byte)alpha;
                }
            }
            cancelMap.CheckToolbox(target.Bitmap, 2 * ((int)(y - target.Bounds.Y1) * target.Width + x - target.Bounds.X1), count, pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void FreePane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfByteRenderingSurface; for another type the as cast gives null
            // and Bitmap throws.
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;
            // Without a mask, one row of 255s with stride 0 serves every row, making the copy
            // fully opaque.
            if (mask == null)
            {
                //initialize
                maskOffset = 0;
                maskStart = 0;
                maskStride = 0;
                maskPixels = new byte[source.Width];
                for (int i = 0; i < maskPixels.Length; i++)
                    maskPixels[i] = 255;
            }
            else
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;

            // Source and target offsets both count two bytes per pixel; the mask is read from j *
            // maskStride + sourceX.
            for (int j = 0; j < height; j++)
                cancelMap.CheckToolbox(target.Bitmap, 2 * ((int)(j + destY - target.Bounds.Y1) * target.Width + destX - target.Bounds.X1), width, sourcePixels, 2 * ((int)(j + sourceY - source.Bounds.Y1) * source.Width + sourceX - source.Bounds.X1), maskPixels, j * maskStride + maskStart);
        }
    }
}
