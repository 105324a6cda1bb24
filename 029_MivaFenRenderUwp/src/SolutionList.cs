/*
 * Renders into a PdfStripRenderingSurface of bytes, where Bitmap holds one array per row, indexed
 * by y - Bounds.Y1, with four bytes per pixel from Bounds.X1. AllocateTreeNode writes the spans of
 * a scanline, InsertAssembly repacks int pixels into a scratch buffer, and FreePane copies a
 * rectangle row by row between strip surfaces. Each path ends in cancelMap.DisableNode, called
 * with one row array and a byte offset within it.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Renderer;

namespace MivaFen.Render.Uwp
{
    internal class SolutionList : ImageType
    {
        private readonly PdfStripRenderingSurface<byte> target;
        /// <summary>
        /// Four bytes per pixel, so a single InsertAssembly call may cover at most MaxPixels
        /// (65536) pixels.
        /// </summary>
        private byte[] pixelBuffer;
        private const int MaxPixels = 1 << 16;

        internal SolutionList(PdfStripRenderingSurface<byte> surface)
        {
            target = surface;
            pixelBuffer = new byte[4 * MaxPixels];
        }

        internal override void AllocateTreeNode(EmulatorService scanline)
        {
            int y = scanline.ShowWindow;
            int len = scanline.AttachNode();
            for (int i = 1; i <= len; ++i)
            {
                var span = scanline.previousColor[i];
                // Only the row for y is handed over, so the offset is just the x distance in
                // bytes; spans come from indices 1 through the AttachNode count.
                cancelMap.DisableNode(target.Bitmap[y - target.Bounds.Y1], (span.timer - target.Bounds.X1) * 4, span.nextContainer, scanline.firstQuery, scanline.rootQuery, span.valuesMap);
            }
        }

        internal override void InsertAssembly(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // The int 0xAARRGGBB is stored as R, G, B, A.
                pixelBuffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                pixelBuffer[4 * i + 0] = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                pixelBuffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                pixelBuffer[4 * i + 2] = (byte)((pixels[pixelOffset + i]) & 0xff);
            }

            // pixelBuffer is filled from index 0, so it is read from there.
            cancelMap.DisableNode(target.Bitmap[y - target.Bounds.Y1], (x - target.Bounds.X1) * 4, count, pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void FreePane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfStripRenderingSurface<byte>; for another type the as cast gives
            // null and Bitmap throws.
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskStart = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // maskStep picks the mask row: with no mask it is 0, so every row reuses one row of
            // 255s; with a mask, row j is used, starting at column sourceX.
            if (mask == null)
            {
                //initialize 
                maskOffset = 0;
                maskStart = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                    maskRows[0][i] = 255;
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }


            // Row j of the rectangle maps to source row j + sourceY and target row j + destY, each
            // counted from its own Bounds.Y1.
            for (int j = 0; j < height; j++)
                cancelMap.DisableNode(target.Bitmap[j + destY - target.Bounds.Y1], (destX - target.Bounds.X1) * 4, width, sourceRows[j + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[j * maskStep], maskStart);

        }
    }
}
