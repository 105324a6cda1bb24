/*
 * Draws into a surface held as one flat byte array at four bytes per pixel, turning each row and
 * column into a byte offset for the ConnectPlugin method of wrapperAvailable. PublishFile draws
 * the coverage spans of one queued scanline. ShowCommand unpacks packed ARGB colors into a
 * reusable red, green, blue, alpha buffer before blending. PrintActivity blends rows of another
 * flat byte surface of the same layout through an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Uwp
{
    internal class WindowManager : LineList
    {
        private PdfByteRenderingSurface surface;

        private byte[] lineBuffer;

        private const int BufferSize = 32768;

        internal WindowManager(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Scratch for ShowCommand holding 32768 pixels of four bytes, so a run can be no
            // longer than that.
            lineBuffer = new byte[BufferSize * 4];
        }

        internal override void PublishFile(ResourceQueue queue)
        {
            int y = queue.InsertActivity;
            int count = queue.CopyDevice();
            for (int i = 1; i <= count; i++)
            {
                var span = queue.messageEnabled[i];
                // The offset is ((y - Y1) * Width + x - X1) * 4; width 64, bounds at 0, y 1 and x
                // 2 give 264.
                wrapperAvailable.ConnectPlugin(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.keywordsToken - surface.Bounds.X1)) * 4, span.idInitialized, queue.dataLength, queue.rootCategory, span.pathAvailable);
            }
        }

        internal override void ShowCommand(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Alpha goes to the fourth byte of each pixel and red, green and blue to the first
                // three, e.g. 0xFF102030 becomes 10 20 30 FF.
                lineBuffer[4 * i + 3] = (byte)((uint)(colors[colorOffset + i] >> 24) & 0xFFU);
                lineBuffer[4 * i] = (byte)((uint)(colors[colorOffset + i] >> 16) & 0xFFU);
                lineBuffer[4 * i + 1] = (byte)((uint)(colors[colorOffset + i] >> 8) & 0xFFU);
                lineBuffer[4 * i + 2] = (byte)((uint)colors[colorOffset + i] & 0xFFU);
            }
            wrapperAvailable.ConnectPlugin(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, length, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void PrintActivity(PdfRenderingSurface source, int sourceX, int sourceY, int alpha, int rowCount, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceData = (source as PdfByteRenderingSurface).Bitmap; //source data
            int maskX = sourceX;
            int maskStride = source.Width; //stride
            byte[] maskData;
            // Without a mask, a row of 255 values as wide as the source is built and read from its
            // start for every row.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0; //stride = 0, so always use same mask and don't compute
                maskData = new byte[source.Width];
                for (int i = 0; i < maskData.Length; i++)
                {
                    maskData[i] = 255;
                }
            }
            else
            {
                maskData = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int i = 0; i < rowCount; i++)
            {
                // Source and target both step four bytes per pixel; a given mask is indexed with
                // the source width as its stride, and mask row i counts from 0 rather than from
                // sourceY.
                wrapperAvailable.ConnectPlugin(surface.Bitmap, ((i + targetY - surface.Bounds.Y1) * surface.Width + (targetX - surface.Bounds.X1)) * 4, alpha, sourceData, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskData, i * maskStride + maskX);
            }
        }
    }
}
