/*
 * Writes rendered spans and copied images into a PdfByteRenderingSurface whose bytes are addressed
 * three per pixel, row-major with stride Width, with the origin at Bounds.X1, Y1. AllocateTreeNode
 * walks the spans of one scanline, InsertAssembly first repacks a run of int pixels into bytes,
 * and FreePane copies a rectangle row by row. All three pass the final work to
 * cancelMap.HideBookmark.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Renderer;

namespace MivaFen.Render.Uwp
{
    internal class FunctionOptions : ImageType
    {
        private readonly PdfByteRenderingSurface target;
        /// <summary>
        /// Scratch for InsertAssembly at four bytes per pixel, so count may be at most MaxPixels
        /// (16384).
        /// </summary>
        private byte[] pixelBuffer;
        private const int MaxPixels = 1 << 14;

        internal FunctionOptions(PdfByteRenderingSurface surface)
        {
            target = surface;
            pixelBuffer = new byte[4 * MaxPixels];
        }

        internal override void AllocateTreeNode(EmulatorService scanline)
        {
            int y = scanline.ShowWindow;
            int len = scanline.AttachNode();
            // Spans are read from index 1 through the count AttachNode returns; span.timer serves
            // as each span's x coordinate.
            for (int i = 1; i <= len; ++i)
            {
                var span = scanline.previousColor[i];
                cancelMap.HideBookmark(target.Bitmap, 3 * ((int)(y - target.Bounds.Y1) * target.Width + span.timer - target.Bounds.X1), span.nextContainer, scanline.firstQuery, scanline.rootQuery, span.valuesMap);
            }
        }

        internal override void InsertAssembly(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // An int laid out as 0xAARRGGBB becomes the bytes R, G, B, A.
                pixelBuffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                pixelBuffer[4 * i + 0] = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                pixelBuffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                pixelBuffer[4 * i + 2] = (byte)((pixels[pixelOffset + i]) & 0xff);
            }

            // The target offset counts 3 bytes per pixel; the source is read from index 0.
            cancelMap.HideBookmark(target.Bitmap, 3 * ((int)(y - target.Bounds.Y1) * target.Width + x - target.Bounds.X1), count, pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void FreePane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfByteRenderingSurface; for any other type the as cast gives null
            // and .Bitmap throws.
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;
            // Without a mask, one row of 255s with stride 0 serves every row, so the copy is fully
            // opaque.
            if (mask == null)
            {
                //initialize
                maskOffset = 0;
                maskStart = 0;
                maskStride = 0;
                maskPixels = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                    maskPixels[i] = 255;
            }
            else
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;

            // Source offsets count four bytes per pixel and target offsets three; the mask is read
            // from row j times maskStride, starting at column sourceX.
            for (int j = 0; j < height; j++)
                cancelMap.HideBookmark(target.Bitmap, 3 * ((int)(j + destY - target.Bounds.Y1) * target.Width + destX - target.Bounds.X1), width, sourcePixels, 4 * ((int)(j + sourceY - source.Bounds.Y1) * source.Width + sourceX - source.Bounds.X1), maskPixels, j * maskStride + maskStart);
        }
    }
}
