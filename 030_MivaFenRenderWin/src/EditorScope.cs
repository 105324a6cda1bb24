/*
 * Renders into a surface held as one flat byte array with four bytes per pixel, through the
 * inherited versionEnabled.AllocateWindow. Byte offsets are computed as ((y - Bounds.Y1) * nodeMap
 * + (x - Bounds.X1)) * 4, with nodeMap as the row width in pixels. UncheckMemory first unpacks the
 * int colours into the reusable lineBuffer so the blender receives bytes, and BatchBuild copies a
 * rectangle from another byte surface of this kind, with an optional flat 8-bit mask.
 */
namespace MivaFen.Render.Win
{
    internal class EditorScope : ConnectionInvoker
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
            surface;

        /// <summary>
        /// Scratch row reused by every UncheckMemory call; it holds 32768 pixels of four bytes
        /// each, which bounds the count one call can pass.
        /// </summary>
        private byte[] lineBuffer;

        private const int MaxLineLength = ( 1 << 15);

        internal EditorScope(
            MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
                surface)
        {
            this.surface = surface;
            lineBuffer =
                new byte[( 1 << 15) * 4];
        }

        internal override void
            QuoteVector(
                LineEventArgs
                    line)
        {
            int y = line.PublishSymbol;
            int count = line.RegisterSymbol();
            for (int k = 1; k <= count;
                 k++)
            {
                ViewSet
                    span =
                        line.containerAvailable
                            [k];
                // Example: Bounds X1 0 and Y1 0, nodeMap 640 and a span starting at (10, 2) give
                // (2*640 + 10)*4 = 5160 as the first byte.
                versionEnabled.
                    AllocateWindow(
                        surface
                            .Bitmap,
                            ((y -
                             surface
                                 .Bounds.Y1) *
                             surface
                                 .nodeMap + (span.previousWindow -
                                         surface
                                             .Bounds.X1))*4,
                        span.childManager,
                        line
                            .variableEnabled,
                        line
                            .timerEnabled,
                        span.firstId);
            }
        }

        internal override void
            UncheckMemory(
                int x, int y,
                int count, int[]
                    colors,
                int colorOffset, byte[]
                    coverage,
                int coverageOffset)
        {
            // Each int is split so that bits 16-23 go to byte 0, bits 8-15 to byte 1, bits 0-7 to
            // byte 2 and bits 24-31 to byte 3; 0x80112233 becomes 11 22 33 80. This reverses the
            // packing in NodeAttribute.EditPane, so a palette entry's four bytes come back in
            // their stored order.
            for (int i = 0;
                 i < count;
                 i++)
            {
                lineBuffer[(4*i) + 3] =
                    (byte)
                    ((colors
                          [colorOffset + i] >>
                      24) & 0xFF);
                lineBuffer[4*i] =
                    (byte)
                    ((colors
                          [colorOffset + i] >>
                      16) & 0xFF);
                lineBuffer[4*i + 1] =
                    (byte)
                    ((colors
                          [colorOffset + i] >>
                      8) & 0xFF);
                lineBuffer[4*i + 2] =
                    (byte)
                    (colors
                         [colorOffset +
                          i] & 0xFF);
            }
            // The colours now start at lineBuffer[0], so colorOffset was already applied while
            // unpacking and 0 is passed instead.
            this.versionEnabled.AllocateWindow(
                surface
                    .Bitmap,
                    ((y -
                     surface.Bounds
                         .Y1) *
                     surface
                         .nodeMap + (x -
                                 surface
                                     .Bounds.X1))*4,
                count, lineBuffer,
                0, coverage,
                coverageOffset);
        }

        internal override void
            BatchBuild(
                MivaFen.Rendering.RenderingSurfaces.
                    PdfRenderingSurface
                    source,
                int sourceX, int sourceY,
                int width,
                int height,
                int destX, int destY,
                MivaFen.Rendering.
                    RenderingSurfaces.
                    IMaskRenderingSurface
                    mask,
                int maskY)
        {
            byte[] sourceBitmap =
                (source as
                 MivaFen.Rendering.
                     RenderingSurfaces.
                     PdfByteRenderingSurface).Bitmap;

            // With a mask, row i of the mask is read at i * source.nodeMap + sourceX, so the mask
            // is indexed with the source's row width.
            int maskOffset = sourceX;
            int maskStride = source.nodeMap;
            byte[] maskBytes;
            // Without a mask, one row of 255 bytes is read from offset 0 for every row, since
            // maskStride and maskOffset are both set to 0.
            if (mask == null)
            {
                maskY = 0;
                maskOffset = 0;
                maskStride = 0;
                maskBytes =
                    new byte[
                        source.nodeMap];
                for (int i = 0;
                     i <
                     source.nodeMap;
                     i++)
                    maskBytes[i] = 255;
            }
            else
                maskBytes =
                    (mask as
                     MivaFen.Rendering.
                         RenderingSurfaces.
                         PdfGray8RenderingSurface).Bitmap;

            for (int i = 0; i < height;
                 i++)
            {
                // Source bytes start at ((i + sourceY - source.Bounds.Y1) * source.nodeMap +
                // sourceX) * 4; only the row is made relative to the source bounds.
                this.versionEnabled.
                    AllocateWindow(
                        surface
                            .Bitmap,
                            ((i + destY -
                              surface.
                              Bounds.Y1) *
                             surface
                                 .nodeMap + (destX -
                                         surface.
                                             Bounds.X1))*4,
                        width, sourceBitmap,
                        ((i + sourceY -
                          source.
                              Bounds.Y1)*
                         source.nodeMap +
                         sourceX)*4,
                        maskBytes,
                        i*maskStride + maskOffset);
            }
        }
    }
}
