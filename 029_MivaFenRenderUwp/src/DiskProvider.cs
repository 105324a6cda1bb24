/*
 * Draws into a surface held as one flat byte array with two bytes per pixel, gray then alpha. Each
 * call to the wrapperAvailable helper gets a byte offset computed from the row, the stride and the
 * column. ViewSelection turns an ARGB color into the same gray and alpha values, and ShowCommand
 * converts a run of colors into a reusable buffer first. PublishFile draws the coverage spans of
 * one queued scanline, and PrintActivity blends rows of another such surface through an optional
 * gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class DiskProvider : LineList
    {
        private PdfByteRenderingSurface surface;

        private byte[] lineBuffer;

        private const int BufferSize = 16384;

        internal DiskProvider(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Scratch for ShowCommand holding BufferSize gray-alpha pairs, so a run can be at most
            // 16384 pixels long.
            lineBuffer = new byte[BufferSize * 2];
        }

        internal override int ViewSelection(int color)
        {
            byte alpha = (byte)((uint)(color >> 24) & 0xFFU);
            byte red = (byte)((uint)(color >> 16) & 0xFFU);
            byte green = (byte)((uint)(color >> 8) & 0xFFU);
            byte blue = (byte)((uint)color & 0xFFU);
            // Gray is the plain integer mean of red, green and blue: 0x80FF0000 gives alpha 128
            // and gray 255/3 = 85, returned as 128 << 8 | 85 = 32853.
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray; //gray8-alpha8 
        }

        internal override void PublishFile(ResourceQueue queue)
        {
            int y = queue.InsertActivity;
            int count = queue.CopyDevice();
            for (int i = 1; i <= count; i++)
            {
                var span = queue.messageEnabled[i];
                // The byte offset is the row times the surface width plus the column, times two;
                // with width 100, bounds at 0, y 3 and x 5 it is (300 + 5) * 2 = 610.
                wrapperAvailable.ResolveSymbol(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.keywordsToken - surface.Bounds.X1)) * 2, span.idInitialized, queue.dataLength, queue.rootCategory, span.pathAvailable);
            }
        }

        internal override void ShowCommand(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            byte alpha, red, green, blue;
            for (int i = 0; i < length; i++)
            {
                alpha = (byte)((uint)(colors[colorOffset + i] >> 24) & 0xFFU);
                red = (byte)((uint)(colors[colorOffset + i] >> 16) & 0xFFU);
                green = (byte)((uint)(colors[colorOffset + i] >> 8) & 0xFFU);
                blue = (byte)((uint)colors[colorOffset + i] & 0xFFU);
                // Same per-channel formula as ViewSelection; gray goes to byte 2i and alpha to
                // byte 2i+1.
                lineBuffer[2 * i] = (byte)((red + green + blue) / 3);
                lineBuffer[2 * i + 1] = alpha;
            }
            // The converted buffer is read from index 0, where it was written.
            wrapperAvailable.ResolveSymbol(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 2, length, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void PrintActivity(PdfRenderingSurface source, int sourceX, int sourceY, int alpha, int rowCount, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceData = (source as PdfByteRenderingSurface).Bitmap; //source data
            int maskX = sourceX;
            int maskStride = source.Width; //stride
            byte[] maskData;
            // Without a mask, one row of 255 values as wide as the source is built and read from
            // its first byte for every row.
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
                // A given mask is read as a flat gray surface that uses the source's width as its
                // stride; mask row i counts from 0, not from sourceY, and its column starts at
                // sourceX.
                maskData = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int i = 0; i < rowCount; i++)
            {
                // Source and target offsets both step two bytes per pixel.
                wrapperAvailable.ResolveSymbol(surface.Bitmap, ((i + targetY - surface.Bounds.Y1) * surface.Width + (targetX - surface.Bounds.X1)) * 2, alpha, sourceData, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskData, i * maskStride + maskX);
            }
        }
    }
}
