/*
 * Writes into a PdfStripRenderingSurface of ints, one array per row, where offsets count whole
 * pixels rather than bytes. Because source and target share the int format, InsertAssembly and
 * FreePane pass pixel arrays straight to cancelMap.DisableNode without repacking, and
 * AllocateTreeNode does the same for the spans of one scanline.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Renderer;

namespace MivaFen.Render.Uwp
{
    internal class TeltanexSerializer : ImageType
    {
        private readonly PdfStripRenderingSurface<int> dest;
        internal TeltanexSerializer(PdfStripRenderingSurface<int> surface)
        {
            dest = surface;
        }

        internal override void AllocateTreeNode(EmulatorService scanline)
        {
            int y = scanline.ShowWindow;
            int len = scanline.AttachNode();
            for (int i = 1; i <= len; ++i)
            {
                var span = scanline.previousColor[i];
                // Spans come from indices 1 through the AttachNode count; span.timer minus
                // Bounds.X1 is a pixel index within the row for y.
                cancelMap.DisableNode(dest.Bitmap[y - dest.Bounds.Y1], span.timer - dest.Bounds.X1, span.nextContainer, scanline.firstQuery, scanline.rootQuery, span.valuesMap);
            }
        }

        internal override void InsertAssembly(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            // pixels and pixelOffset are passed through as given, with no scratch copy.
            cancelMap.DisableNode(dest.Bitmap[y - dest.Bounds.Y1], x - dest.Bounds.X1, count, pixels, pixelOffset, coverage, coverageOffset);
        }

        internal override void FreePane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfStripRenderingSurface<int>; for another type the as cast gives
            // null and Bitmap throws.
            int[][] sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap;
            int maskStart = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // Without a mask, maskStep 0 makes every row read one row of 255s; with a mask, row j
            // is read from column sourceX.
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

            // Offsets are in pixels: source row j + sourceY and target row j + destY, each
            // relative to its own bounds.
            for (int j = 0; j < height; j++)
                cancelMap.DisableNode(dest.Bitmap[j + destY - dest.Bounds.Y1], destX - dest.Bounds.X1, width, sourceRows[j + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, maskRows[j * maskStep], maskStart);

        }
    }
}
