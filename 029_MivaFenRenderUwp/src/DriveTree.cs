/*
 * Draws into a surface held as one flat byte array, addressed at three bytes per pixel, by turning
 * each row and column into a byte offset for the wrapperAvailable helper. PublishFile passes on
 * the coverage spans of one queued scanline. ShowCommand first unpacks packed colors into a
 * reusable buffer of four bytes per pixel. PrintActivity blends rows of another flat byte surface,
 * read at four bytes per pixel, through an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Uwp
{
    internal class DriveTree : LineList
    {
        private PdfByteRenderingSurface surface;

        private byte[] lineBuffer;

        private const int BufferSize = 16384;

        internal DriveTree(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Scratch for ShowCommand holding 16384 pixels of four bytes; longer runs do not fit.
            lineBuffer = new byte[BufferSize * 4];
        }

        internal override void PublishFile(ResourceQueue queue)
        {
            int y = queue.InsertActivity;
            int count = queue.CopyDevice();
            for (int i = 1; i <= count; i++)
            {
                var span = queue.messageEnabled[i];
                // The offset is ((y - Y1) * Width + x - X1) * 3; with width 50, bounds at 0, y 2
                // and x 4 that is 312.
                wrapperAvailable.CheckLine(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.keywordsToken - surface.Bounds.X1)) * 3, span.idInitialized, queue.dataLength, queue.rootCategory, span.pathAvailable);
            }
        }

        internal override void ShowCommand(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Colors are laid out red, green, blue, alpha, and the buffer is passed from index
                // 0 while the target is addressed at three bytes per pixel.
                lineBuffer[4 * i + 3] = (byte)((uint)(colors[colorOffset + i] >> 24) & 0xFFU);
                lineBuffer[4 * i] = (byte)((uint)(colors[colorOffset + i] >> 16) & 0xFFU);
                lineBuffer[4 * i + 1] = (byte)((uint)(colors[colorOffset + i] >> 8) & 0xFFU);
                lineBuffer[4 * i + 2] = (byte)((uint)colors[colorOffset + i] & 0xFFU);
            }
            wrapperAvailable.CheckLine(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3, length, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void PrintActivity(PdfRenderingSurface source, int sourceX, int sourceY, int alpha, int rowCount, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceData = (source as PdfByteRenderingSurface).Bitmap; //source data
            int maskX = sourceX;
            int maskStride = source.Width; //stride
            byte[] maskData;
            // With no mask, a fully opaque row of 255 values as wide as the source is built and
            // read from its first byte.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0; //stride = 0, so always use same mask and don't compute
                maskData = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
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
                // Target offsets step three bytes per pixel and source offsets four; the mask
                // index is i rows of the source's width past maskX, so mask row i counts from 0
                // rather than from sourceY.
                wrapperAvailable.CheckLine(surface.Bitmap, ((i + targetY - surface.Bounds.Y1) * surface.Width + (targetX - surface.Bounds.X1)) * 3, alpha, sourceData, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskData, i * maskStride + maskX);
            }
        }
    }
}
