/*
 * Writes pixel data into the rows of a byte strip surface at four bytes per pixel, turning page
 * coordinates into row and byte offsets by subtracting surface.Bounds.Y1 and X1. Each method
 * prepares a destination row, a source byte row and a mask, and passes them to
 * propStoreAvailable.NavigateMemory.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    class VectorInfo : PackageEventArgs
    {
        PdfStripRenderingSurface<byte> surface;
        byte[] rowBuffer;

        const int MaxRowWidth = 0x10000;

        internal VectorInfo(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // 262144 bytes is 4 * 0x10000, room for MaxRowWidth pixels at four bytes each, so a
            // count passed to ClearCommand must not exceed that.
            rowBuffer = new byte[262144];
        }

        internal override void PublishDialog(DiskType line)
        {
            int y = line.DisposeReference;
            int count = line.AddProcess();
            // Spans are read from index 1 through count inclusive.
            for (int i = 1; i <= count; i++)
            {
                AspectProvider span = line.windowHeader[i];
                propStoreAvailable.NavigateMemory(surface.Bitmap[y - surface.Bounds.Y1], (span.nextPropStore - surface.Bounds.X1) * 4, span.currentNames, line.keywordsMap, line.captionDisposed, span.firstLock);

            }
        }

        internal override void ClearCommand(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
        {
            // Each int is split into bytes: bits 24-31 go to byte 3, 16-23 to byte 0, 8-15 to byte
            // 1 and 0-7 to byte 2, so 0x80112233 becomes 0x11, 0x22, 0x33, 0x80. With Bounds.X1 =
            // 100 and x = 110 the destination offset is 40.
            for (int i = 0; i < count; i++)
            {
                rowBuffer[4 * i + 3] = unchecked((byte)((colors[offset + i] >> 24) & 0xFF));
                rowBuffer[4 * i + 0] = unchecked((byte)((colors[offset + i] >> 16) & 0xFF));
                rowBuffer[4 * i + 1] = unchecked((byte)((colors[offset + i] >> 8) & 0xFF));
                rowBuffer[4 * i + 2] = unchecked((byte)((colors[offset + i] >> 0) & 0xFF));
            }

            // rowBuffer is filled from index 0 and read from index 0.
            this.propStoreAvailable.NavigateMemory(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4, count, rowBuffer, 0, mask, maskOffset);
        }

        internal override void InsertMenuItem(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            var sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;

            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows;

            // With no mask, one row of 255 bytes as wide as source.optionsID is built, and
            // maskStep 0 makes every row reuse it from offset 0; with a mask, maskStep 1 picks
            // mask row i starting at sourceX. source and mask must be of the cast types.
            if (mask == null)
            {
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.optionsID];
                for (int i = 0; i < source.optionsID; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                this.propStoreAvailable.NavigateMemory(surface.Bitmap[i + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 4, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[i * maskStep], maskX);
            }
        }
    }
}
