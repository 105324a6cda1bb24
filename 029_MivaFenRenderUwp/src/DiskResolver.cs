/*
 * Draws onto a strip surface that keeps one byte array per row, with four bytes per pixel. Packed
 * ARGB ints are split into bytes in red, green, blue, alpha order before the write.
 * timerList.SplitResource does the write for scanline runs, single spans and rectangular copies
 * alike. A row is picked by subtracting Bounds.Y1 from y, and the offset inside it is the column
 * less Bounds.X1, times 4.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class DiskResolver : XmlFileQueue
    {
        #region Private fields

        private PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// Reused per-span buffer of LineBufferPixels pixels at four bytes each (65536 × 4 =
        /// 262144); ReplaceAspect needs count to fit in it.
        /// </summary>
        private byte[] lineBuffer;
        private const int LineBufferPixels = 65536;

        #endregion

        #region Internal constructors

        internal DiskResolver(PdfStripRenderingSurface<byte> surface)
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
                // y only picks the row array. The offset inside it is the column times 4, so
                // nameMap 9 with X1 5 gives 16.
                converter.SplitResource(this.surface.Bitmap[y - this.surface.Bounds.Y1], (run.nameMap - this.surface.Bounds.X1) * 4, run.currentHandler, offsets, bitmap, run.containerInstance);
            }
        }

        internal override void ReplaceAspect(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each pixel is stored as R, G, B, A: 0x80102030 becomes 0x10, 0x20, 0x30, 0x80.
                this.lineBuffer[i * 4 + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                this.lineBuffer[i * 4 + 0] = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                this.lineBuffer[i * 4 + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                this.lineBuffer[i * 4 + 2] = (byte)((pixels[pixelOffset + i] >> 0) & 0xff);
            }
            // The buffer starts at index 0, so it is read from 0.
            this.timerList.SplitResource(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void LoadRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[][] sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // A null mask is replaced by one opaque row. maskRowStep stays 0, so row × 0 picks
            // that row every time and reads it from 0. A real mask uses step 1 and reads mask row
            // number row from column sourceX.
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
            for (int row = 0; row < height; row++)
            {
                // Source rows come from a strip of the same four-byte layout, each shifted by its
                // own surface's Bounds.
                this.timerList.SplitResource(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[row * maskRowStep], maskStart);
            }
        }
        #endregion
    }
}
