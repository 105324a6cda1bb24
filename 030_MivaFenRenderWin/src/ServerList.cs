/*
 * Writes pixels into a byte surface that stores three bytes per pixel. Each write goes to
 * childName.SelectFunction with a byte offset computed from the surface bounds. It handles three
 * inputs: solid spans from a scanline, runs of packed colors with per-pixel coverage, and masked
 * copies of rectangles from a surface stored at four bytes per pixel.
 */
namespace MivaFen.Render.Win
{
    internal class ServerList : NodeTree
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface targetSurface;
        /// <summary>
        /// Scratch area for Register. Its 65536 bytes hold 16384 pixels at four bytes each,
        /// matching bufferPixelCount, so count must not exceed 16384.
        /// </summary>
        private byte[] colorBuffer;
        private const int bufferPixelCount = 16384;
        internal ServerList(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface targetSurface)
        {
            this.targetSurface = targetSurface;
            this.colorBuffer = new byte[65536];
        }

        internal override void SelectComponent(VectorContext scanline)
        {
            int y = scanline.CopyComponent;
            int spanCount = scanline.ReduceAssistant();
            // Span entries are read from index 1 through spanCount inclusive. With Bounds X1 10,
            // Y1 20, lineInstance 100, y 25 and a span at x 15, the offset is (5 * 100 + 5) * 3 =
            // 1515.
            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                FormEditor span = scanline.managerCache[spanIndex];
                this.childName.SelectFunction(this.targetSurface.Bitmap, ((y - this.targetSurface.Bounds.Y1) * this.targetSurface.lineInstance + (span.windowInstance - this.targetSurface.Bounds.X1)) * 3, span.caption, scanline.managerLength, scanline.lastNode, span.previousKeywords);
            }
        }

        internal override void Register(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Unpacks each color into a four-byte slot: bits 16–23, 8–15 and 0–7 go to bytes 0, 1
            // and 2, and the top byte goes to byte 3.
            for (int index = 0; index < count; index++)
            {
                this.colorBuffer[4 * index + 3] = (byte)(colors[colorOffset + index] >> 24 & 255);
                this.colorBuffer[4 * index] = (byte)(colors[colorOffset + index] >> 16 & 255);
                this.colorBuffer[4 * index + 1] = (byte)(colors[colorOffset + index] >> 8 & 255);
                this.colorBuffer[4 * index + 2] = (byte)(colors[colorOffset + index] & 255);
            }
            this.childName.SelectFunction(this.targetSurface.Bitmap, ((y - this.targetSurface.Bounds.Y1) * this.targetSurface.lineInstance + (x - this.targetSurface.Bounds.X1)) * 3, count, this.colorBuffer, colorOffset * 4, coverage, coverageOffset);
        }

        internal override void CheckTemplate(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskIndex)
        {
            byte[] sourceBitmap = ((object)source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.lineInstance;
            byte[] maskBitmap;
            // With no mask, one row of 255 bytes stands in. Its zero stride and zero start make
            // every destination row reuse that row from its beginning.
            if (mask == null)
            {
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.lineInstance];
                for (int index = 0; index < source.lineInstance; index++)
                {
                    maskBitmap[index] = 255;
                }
            }
            else
            {
                maskBitmap = ((object)mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; row++)
            {
                this.childName.SelectFunction(this.targetSurface.Bitmap, ((row + destinationY - this.targetSurface.Bounds.Y1) * this.targetSurface.lineInstance + (destinationX - this.targetSurface.Bounds.X1)) * 3, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.lineInstance + sourceX) * 4, maskBitmap, row * maskStride + maskX);
            }
        }
    }

}
