/*
 * Draws into a gray strip surface kept as one byte array per row, where target offsets are pixel
 * columns; colors and source images arrive as gray-alpha byte pairs. ViewSelection and ShowCommand
 * turn ARGB colors into gray, taken as the mean of red, green and blue, plus the alpha byte.
 * PublishFile draws the spans of one queued scanline, and PrintActivity blends rows of an IconList
 * source, read two bytes per pixel, through an optional gray mask. Every blend goes through the
 * Disable method of wrapperAvailable.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class MenuItemContext : LineList
    {
        private PdfGray8StripRenderingSurface surface;

        private byte[] lineBuffer;

        private const int BufferSize = 65536;

        internal MenuItemContext(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // Scratch pairs for ShowCommand, reused on every call; runs longer than 65536 pixels
            // do not fit.
            lineBuffer = new byte[BufferSize * 2];
        }

        internal override int ViewSelection(int color)
        {
            byte alpha = (byte)((uint)(color >> 24) & 0xFFU);
            byte red = (byte)((uint)(color >> 16) & 0xFFU);
            byte green = (byte)((uint)(color >> 8) & 0xFFU);
            byte blue = (byte)((uint)color & 0xFFU);
            // This is an integer mean: red 30, green 60 and blue 91 give 181 / 3 = 60.
            byte gray = (byte)((red + green + blue) / 3);
            // Alpha takes bits 8 to 15 and gray bits 0 to 7, e.g. alpha 255 and gray 60 give
            // 65340.
            return alpha << 8 | gray; //gray8-alpha8
        }

        internal override void PublishFile(ResourceQueue queue)
        {
            int y = queue.InsertActivity;
            int count = queue.CopyDevice();
            byte[][] rows = surface.Bitmap;

            for (int i = 1; i <= count; i++)
            {
                var span = queue.messageEnabled[i];
                // The target column is passed as a plain pixel index, with no byte multiplier.
                wrapperAvailable.Disable(rows[y - surface.Bounds.Y1], span.keywordsToken - surface.Bounds.X1, span.idInitialized, queue.dataLength, queue.rootCategory, span.pathAvailable);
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
                // Pixel i occupies bytes 2i (gray) and 2i+1 (alpha).
                lineBuffer[2 * i] = (byte)((red + green + blue) / 3);
                lineBuffer[2 * i + 1] = alpha;
            }
            byte[][] rows = surface.Bitmap;
            // The converted buffer is read from index 0, where it was written.
            wrapperAvailable.Disable(rows[y - surface.Bounds.Y1], x - surface.Bounds.X1, length, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void PrintActivity(PdfRenderingSurface source, int sourceX, int sourceY, int alpha, int rowCount, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] sourceRows = (source as IconList).Bitmap; //source data
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            byte[][] targetRows;
            // Without a mask, one row of 255 values as wide as the source is built; maskStep 0
            // keeps every row on it, and maskX 0 reads it from the start.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            targetRows = surface.Bitmap;
            for (int i = 0; i < rowCount; i++)
            {
                // Source offsets step two bytes per pixel while the target column stays a plain
                // pixel index; with a mask, mask row i counts from 0 rather than from sourceY.
                wrapperAvailable.Disable(targetRows[i + targetY - surface.Bounds.Y1], targetX - surface.Bounds.X1, alpha, sourceRows[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskRows[i * maskStep], maskX);
            }
        }
    }
}
