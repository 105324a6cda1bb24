/*
 * Renders into a PdfByteRenderingSurface addressed four bytes per pixel, row-major with stride
 * Width, relative to Bounds.X1 and Y1. AllocateTreeNode writes the spans of one scanline,
 * InsertAssembly unpacks a run of int pixels into a byte scratch buffer first, and FreePane copies
 * a source rectangle one row at a time. Each of them ends in cancelMap.DisableNode with a byte
 * offset into the target.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Renderer;

namespace MivaFen.Render.Uwp
{
    internal class MethodProvider : ImageType
    {
        private readonly PdfByteRenderingSurface target;
        /// <summary>
        /// Holds four bytes per pixel, so InsertAssembly accepts at most MaxPixels (32768) pixels
        /// per call.
        /// </summary>
        private byte[] pixelBuffer;
        private const int MaxPixels = 1 << 15;

        internal MethodProvider(PdfByteRenderingSurface surface)
        {
            target = surface;
            pixelBuffer = new byte[4 * MaxPixels];
        }

        internal override void AllocateTreeNode(EmulatorService scanline)
        {
            int y = scanline.ShowWindow;
            // Spans are read from index 1 up to the count from AttachNode; span.timer is taken as
            // the span's x.
            int len = scanline.AttachNode();
            for (int i = 1; i <= len; ++i)
            {
                var span = scanline.previousColor[i];
                cancelMap.DisableNode(target.Bitmap, 4 * ((y - target.Bounds.Y1) * (int)target.Width + span.timer - target.Bounds.X1), span.nextContainer, scanline.firstQuery, scanline.rootQuery, span.valuesMap);
            }
        }

        internal override void InsertAssembly(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Bits 16–23 go first, then 8–15 and 0–7, and the top byte last, so 0xAARRGGBB
                // becomes R, G, B, A.
                pixelBuffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                pixelBuffer[4 * i + 0] = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                pixelBuffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                pixelBuffer[4 * i + 2] = (byte)((pixels[pixelOffset + i]) & 0xff);
            }

            // pixelBuffer is filled from index 0, so it is read from there.
            cancelMap.DisableNode(target.Bitmap, (int)(4 * ((int)(y - target.Bounds.Y1) * target.Width + x - target.Bounds.X1)), count, pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void FreePane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // Works only when source is a PdfByteRenderingSurface; otherwise the as cast yields
            // null and reading Bitmap throws.
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;
            // With no mask, a single row of 255s and a stride of 0 make every row reuse the same
            // fully opaque mask.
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

            // Both offsets count four bytes per pixel; the mask index is j * maskStride + sourceX.
            for (int j = 0; j < height; j++)
                cancelMap.DisableNode(target.Bitmap, (int)(4 * ((int)(j + destY - target.Bounds.Y1) * target.Width + destX - target.Bounds.X1)), width, sourcePixels, (int)(4 * ((int)(j + sourceY - source.Bounds.Y1) * source.Width + sourceX - source.Bounds.X1)), maskPixels, j * maskStride + maskStart);
        }
    }
}
