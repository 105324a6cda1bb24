/*
 * Draws onto a gray8 strip surface of byte rows through timerList.DisconnectActivity, with the
 * column less Bounds.X1 as the offset, unscaled. ARGB colours are turned into gray and alpha
 * pairs, gray being the plain average of red, green and blue. EditContext returns the same pair
 * packed into an int. LoadRegistry copies from a PaneList source, whose offsets are the column
 * times 2. lineBuffer is reused by every ReplaceAspect call.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class PaneDesigner : XmlFileQueue
    {
        #region Private fields

        private PdfGray8StripRenderingSurface surface;
        /// <summary>
        /// Two bytes per pixel for LineBufferPixels pixels (65536 × 2 = 131072); count must not
        /// exceed that.
        /// </summary>
        private byte[] lineBuffer;
        private const int LineBufferPixels = 65536;

        #endregion

        #region Internal constructors

        internal PaneDesigner(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            this.lineBuffer = new byte[131072];
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Alpha goes in bits 8–15 and gray in bits 0–7: 0x00FFFFFF gives gray 255 with alpha 0,
        /// returned as 0x00FF.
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
            // timerInstance is 1-based here: 1 through runCount inclusive.
            int i = 1;
            for (var bitmap = scanline.propStore; i <= runCount; i++)
            {
                PageEditor run = scanline.timerInstance[i];
                // The column offset is not scaled, so nameMap 8 with X1 3 writes from index 5.
                converter.DisconnectActivity(this.surface.Bitmap[y - this.surface.Bounds.Y1], (run.nameMap - this.surface.Bounds.X1), run.currentHandler, scanline.firstSyncObject, bitmap, run.containerInstance);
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
                // Gray in the even byte and alpha in the odd byte, the layout a PaneList source
                // also uses.
                this.lineBuffer[i * 2 + 0] = (byte)((red + green + blue) / 3);
                this.lineBuffer[i * 2 + 1] = alpha;
            }
            byte[][] bitmap = this.surface.Bitmap;
            // The buffer was filled from 0, so the source start is 0.
            this.timerList.DisconnectActivity(bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void LoadRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            // The source must be a PaneList, or this cast throws InvalidCastException.
            byte[][] sourceRows = ((PaneList)source).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // With no mask, one opaque row is read from 0 by every row through step 0. With a
            // mask, step 1 gives each row its own mask row, starting at column sourceX.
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
                // Only the source column is multiplied by 2; rows on both sides are offset by
                // their own Bounds.Y1.
                this.timerList.DisconnectActivity(bitmap[row + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskRows[row * maskRowStep], maskStart);
            }
        }
        #endregion
    }
}
