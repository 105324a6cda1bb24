/*
 * Composites into a surface of byte rows, three bytes per pixel, through the inherited
 * containerSet's JoinIcon blend. Scanline spans, colour runs and whole-surface blits are each
 * turned into one JoinIcon call per row. Rows and columns are made relative to the surface's
 * Bounds origin first, so Bitmap row 0 is Bounds.Y1. Colour runs are first unpacked from ARGB ints
 * into a reused RGBA scratch buffer.
 */
namespace MivaFen.Render.Win
{
    internal class AspectInvoker : MenuService
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// Scratch for Allocate, four bytes per pixel, so it holds BufferPixels (65536) pixels and
        /// count must stay within that.
        /// </summary>
        private byte[] pixelBuffer;
        private const int BufferPixels = 65536;

        internal AspectInvoker(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[262144];
        }

        internal override void SearchContext(QueueDictionary scanline)
        {
            int y = scanline.AddDomain;
            int spanCount = scanline.UpdateTreeNode();

            // Spans are stored 1-based in filterCollection, so the loop runs from 1 through the
            // count UpdateTreeNode returns.
            for (int i = 1; i <= spanCount; i++)
            {
                SolutionHelper span = scanline.filterCollection[i];
                // The span start is made surface-relative and tripled into a byte offset, e.g. X1
                // 10 and start 14 give 12; nextUri is the span length and nameInstance its offset
                // into the scanline's coverage bytes.
                containerSet.JoinIcon(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.namesList - this.surface.Bounds.X1) * 3, span.nextUri, scanline.reasonLength, scanline.pathInitialized, span.nameInstance);
            }
        }

        internal override void Allocate(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            int i;

            for (i = 0; i < count; i++)
            {
                // Alpha from the top byte is stored last, giving R,G,B,A order: 0x80FF0000 becomes
                // 255,0,0,128.
                this.pixelBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                this.pixelBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                this.pixelBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                this.pixelBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xFF);
            }
            // The destination offset scales by 3 for RGB; the buffer holds RGBA and is filled
            // from 0, so it is read from 0.
            this.containerSet.JoinIcon(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void EnableEmulator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
        {
            int i, maskRowStep;

            // Source rows hold four bytes per pixel, hence the sourceX * 4 source offset below.
            byte[][] sourceRows = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskX = sourceX;
            maskRowStep = 0;

            byte[][] maskRows;

            // Without a mask, one row of 255s means full coverage; a row step of 0 makes every row
            // reuse it, read from column 0.
            if (mask == null)
            {
                maskY = 0;
                maskX = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }

            }
            else
            {
                // With a mask, row i of the mask bitmap is used for row i of the blit, starting at
                // column sourceX.
                maskRowStep = 1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            for (i = 0; i < height; i++)
            {
                this.containerSet.JoinIcon(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[i * maskRowStep], maskX);
            }
        }
    }
}
