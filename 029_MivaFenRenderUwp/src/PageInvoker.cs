/*
 * Draws onto a strip surface made of one byte array per row, through timerList.CleanSymbol.
 * ReplaceAspect first unpacks ARGB ints into a four-byte R, G, B, A scratch row. Destination
 * offsets are the column less Bounds.X1, times 3, in each of the three paths. LoadRegistry reads
 * source rows from a byte strip surface at column times 4, pairing each destination row with the
 * matching source row.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class PageInvoker : XmlFileQueue
    {
        #region Private fields

        private PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// Holds LineBufferPixels pixels at four bytes each (65536 × 4 = 262144); count must fit.
        /// </summary>
        private byte[] lineBuffer;
        private const int LineBufferPixels = 65536;

        #endregion

        #region Internal constructors

        internal PageInvoker(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            this.lineBuffer = new byte[262144];
        }

        #endregion

        #region Internal methods

        internal override void RebuildResource(DialogTree scanline)
        {
            int y = scanline.DisconnectGroup;
            int runCount = scanline.BatchBuildComponent();
            var converter = timerList;
            var bitmap = scanline.propStore;
            var offsets = scanline.firstSyncObject;
            // timerInstance is read from 1 through runCount inclusive.
            for (int i = 1; i <= runCount; i++)
            {
                PageEditor run = scanline.timerInstance[i];
                // nameMap 7 with X1 2 gives destination byte 5 × 3 = 15.
                converter.CleanSymbol(this.surface.Bitmap[y - this.surface.Bounds.Y1], (run.nameMap - this.surface.Bounds.X1) * 3, run.currentHandler, offsets, bitmap, run.containerInstance);
            }
        }

        internal override void ReplaceAspect(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // 0x80102030 is stored as 0x10, 0x20, 0x30, 0x80.
                this.lineBuffer[i * 4 + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                this.lineBuffer[i * 4 + 0] = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                this.lineBuffer[i * 4 + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                this.lineBuffer[i * 4 + 2] = (byte)((pixels[pixelOffset + i] >> 0) & 0xff);
            }
            // The buffer is filled from 0, so it is read from 0.
            this.timerList.CleanSymbol(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void LoadRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[][] sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // A null mask becomes one opaque row read from 0 by every row through a step of 0. A
            // real strip mask uses step 1 and starts at column sourceX.
            if (maskSurface == null)
            {
                maskX = 0;
                maskStart = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 0xff;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }
            byte[][] bitmap = this.surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                // Each pass writes destination row row + destY less Bounds.Y1, so destY 20 with Y1
                // 10 writes row 10 first.
                this.timerList.CleanSymbol(bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[row * maskRowStep], maskStart);
            }
        }
        #endregion
    }
}
