/*
 * Composites spans, color runs and whole images into a strip surface that keeps one byte array per
 * row and addresses three bytes per pixel. Every row goes to the wrapperAvailable helper once the
 * row and byte offset are worked out. PublishFile draws the spans a ResourceQueue holds for one
 * scanline. ShowCommand first unpacks packed colors into a reusable buffer of four bytes per
 * pixel. PrintActivity blends rows of another byte strip surface through an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ActivatorResolver : LineList
    {
        private PdfStripRenderingSurface<byte> surface;

        /// <summary>
        /// Scratch row reused by every ShowCommand call; it holds BufferSize pixels of four bytes,
        /// so a run can be at most 65536 pixels long.
        /// </summary>
        private byte[] lineBuffer;

        private const int BufferSize = 65536;

        internal ActivatorResolver(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            lineBuffer = new byte[BufferSize * 4];
        }

        internal override void PublishFile(ResourceQueue queue)
        {
            int y = queue.InsertActivity;
            int count = queue.CopyDevice();
            // Spans are read from slot 1 through the count CopyDevice returns, so slot 0 of
            // messageEnabled is not drawn; the row is found by subtracting the top bound, e.g. y
            // 120 with Bounds.Y1 100 gives row 20.
            for (int i = 1; i <= count; i++)
            {
                var span = queue.messageEnabled[i];
                wrapperAvailable.CheckLine(surface.Bitmap[y - surface.Bounds.Y1], (span.keywordsToken - surface.Bounds.X1) * 3, span.idInitialized, queue.dataLength, queue.rootCategory, span.pathAvailable);
            }
        }

        internal override void ShowCommand(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Each ARGB int is laid out as red, green, blue, alpha, so 0x80FF2010 becomes the
                // bytes FF 20 10 80 starting at 4*i.
                lineBuffer[4 * i + 3] = (byte)((uint)(colors[colorOffset + i] >> 24) & 0xFFU);
                lineBuffer[4 * i] = (byte)((uint)(colors[colorOffset + i] >> 16) & 0xFFU);
                lineBuffer[4 * i + 1] = (byte)((uint)(colors[colorOffset + i] >> 8) & 0xFFU);
                lineBuffer[4 * i + 2] = (byte)((uint)colors[colorOffset + i] & 0xFFU);
            }
            // The target is stepped three bytes per pixel and the source four, e.g. x 10 maps to
            // byte 30 in the target; the source is read from byte 0, where it was written.
            wrapperAvailable.CheckLine(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, length, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void PrintActivity(PdfRenderingSurface source, int sourceX, int sourceY, int alpha, int rowCount, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap; //source data
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // Without a mask, a single row of 255 values as wide as the source is built; maskStep
            // 0 sends every row index i*maskStep to that row, and maskX 0 reads it from its start.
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
            for (int i = 0; i < rowCount; i++)
            {
                // Source rows are stepped four bytes per pixel and target rows three; with a mask,
                // mask row i counts from 0 rather than from sourceY, while its column starts at
                // the raw sourceX.
                wrapperAvailable.CheckLine(surface.Bitmap[i + targetY - surface.Bounds.Y1], (targetX - surface.Bounds.X1) * 3, alpha, sourceRows[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[i * maskStep], maskX);
            }
        }
    }
}
