/*
 * Writes pixels into a strip surface whose rows are byte arrays with three bytes per pixel, so
 * every destination column offset is multiplied by 3. Span fills and rectangle copies pass row
 * slices straight to previousReason.PublishWindow. Single runs of packed int colors are first
 * unpacked into a reusable buffer with four bytes per pixel. In the rectangle copy the source
 * surface is also a byte strip, read at four bytes per pixel.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class FileToken : PackageTree
    {
        private PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// Scratch space for SelectImage, holding BufferPixelCount pixels at four bytes each. It is
        /// reused on every call, so it only ever holds the last run written.
        /// </summary>
        private byte[] buffer;

        /// <summary>
        /// A SelectImage run longer than this many pixels would index past the end of buffer.
        /// </summary>
        private const int BufferPixelCount = 64 * 1024;

        internal FileToken(PdfStripRenderingSurface<byte> targetSurface)
        {
            this.surface = targetSurface;
            buffer = new byte[BufferPixelCount * 4];
        }

        internal override void ResolveDialog(DialogEditor scanline)
        {
            int y = scanline.UnregisterBitmap;
            int spanCount = scanline.SearchTreeNode();
            for (int i = 1; i <= spanCount; i++)
            {
                ControlStream col = scanline.colorCount[i];
                previousReason.PublishWindow(this.surface.Bitmap[y - this.surface.Bounds.Y1], (col.lastNode - this.surface.Bounds.X1) * 3, col.nextReason, scanline.rootOptions, scanline.valuesToken, col.captionPosition);
            }
        }

        internal override void SelectImage(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // prepare image
            for (int i = 0; i < count; i++)
            {
                // Each packed color is split into bytes: bits 16–23, 8–15 and 0–7 go to slots 0, 1
                // and 2, and the top byte goes to slot 3. For example, 0x80FF4020 becomes FF 40 20
                // 80.
                this.buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                this.buffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                this.buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                this.buffer[4 * i + 2] = (byte)((colors[colorOffset + i] >> 0) & 0xFF);
            }
            // The buffer is filled starting at 0, and it is read from 0.
            this.previousReason.PublishWindow(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.buffer, 0, coverage, coverageOffset);
        }

        internal override void TestToolbar(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] pix = (source as PdfStripRenderingSurface<byte>).Bitmap;

            // maskWidth starts as sourceX and is passed as the mask offset. With no mask it is
            // reset to 0 so the built row is read from its start, and maskStep 0 makes every row
            // reuse that row.
            int maskWidth = sourceX;
            int maskStep = 0;
            byte[][] maskData;

            if (mask == null)
            {

                maskX = 0;
                maskWidth = 0;
                maskData = new byte[1][];
                maskData[0] = new byte[source.Width];
                for (int j = 0; j < maskData[0].Length; j++)
                {
                    maskData[0][j] = 0xFF;
                }
            }
            else
            {
                maskStep = 1;
                maskData = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // Destination columns step three bytes per pixel and source columns four, the same
                // four-byte layout SelectImage builds in buffer.
                this.previousReason.PublishWindow(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, pix[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskData[i * maskStep], maskWidth);
            }
        }
    }
}
