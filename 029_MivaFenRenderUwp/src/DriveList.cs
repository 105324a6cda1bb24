/*
 * Draws onto a PaneList, a surface whose rows are separate byte arrays holding two bytes per
 * pixel, gray then alpha. ARGB colours are reduced to gray as the plain average of red, green and
 * blue, the same way in EditContext and ReplaceAspect. Scanline runs, spans and block copies each
 * pick a row by y less Bounds.Y1 and a byte offset by column less Bounds.X1, times 2, then pass
 * the write to timerList.ShowDirectory. lineBuffer is shared scratch space reused by each
 * ReplaceAspect call.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class DriveList : XmlFileQueue
    {
        #region Private fields

        private PaneList surface;
        /// <summary>
        /// Holds LineBufferPixels pixels at two bytes each (65536 × 2 = 131072); a span wider than
        /// that makes the fill loop throw.
        /// </summary>
        private byte[] lineBuffer;
        private const int LineBufferPixels = 65536;

        #endregion

        #region Internal constructors

        internal DriveList(PaneList surface)
        {
            this.surface = surface;
            this.lineBuffer = new byte[131072];
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Returns alpha in bits 8–15 and gray in bits 0–7: 0xFF306090 gives (48 + 96 + 144) / 3 =
        /// 96, returned as 0xFF60.
        /// </summary>
        internal override int EditContext(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 0xff);
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)((argb >> 0) & 0xff);
            byte gray = (byte)((red + green + blue) / 3);
            return ((alpha << 8) | (gray << 0));
        }

        internal override void RebuildResource(DialogTree scanline)
        {
            int y = scanline.DisconnectGroup;
            int runCount = scanline.BatchBuildComponent();
            var converter = timerList;
            // The runs are 1-based: indexes 1 through runCount inclusive.
            int i = 1;
            for (var bitmap = scanline.propStore; i <= runCount; i++)
            {
                PageEditor run = scanline.timerInstance[i];
                // Offset inside the row is the column times 2, so nameMap 10 with X1 0 starts at
                // byte 20.
                converter.ShowDirectory(this.surface.Bitmap[y - this.surface.Bounds.Y1], (run.nameMap - this.surface.Bounds.X1) * 2, run.currentHandler, scanline.firstSyncObject, bitmap, run.containerInstance);
            }
        }

        internal override void ReplaceAspect(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte alpha = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                byte red = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                byte green = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                byte blue = (byte)((pixels[pixelOffset + i] >> 0) & 0xff);
                // The even byte of each pair takes gray and the odd byte takes alpha, matching the
                // two-byte layout of the rows.
                this.lineBuffer[i * 2 + 0] = (byte)((red + green + blue) / 3);
                this.lineBuffer[i * 2 + 1] = alpha;
            }
            byte[][] rows = this.surface.Bitmap;
            // The buffer is filled from index 0, so it is read from 0.
            this.timerList.ShowDirectory(rows[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void LoadRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[][] sourceRows = ((PaneList)source).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // A null mask becomes one opaque row of 0xff bytes read from 0 by every row, since
            // maskRowStep stays 0. A real strip mask uses step 1, so each row reads its own mask
            // row from column sourceX.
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
                // The source must also be a PaneList, or the cast above throws
                // InvalidCastException; its rows and columns are offset by its own Bounds.
                this.timerList.ShowDirectory(bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskRows[row * maskRowStep], maskStart);
            }
        }
        #endregion
    }
}
