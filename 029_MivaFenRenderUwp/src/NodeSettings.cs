/*
 * Draws onto a PdfByteRenderingSurface by way of timerList.DisconnectActivity, turning ARGB
 * colours into gray and alpha byte pairs. Gray is the plain average of red, green and blue,
 * computed the same way in EditContext and ReplaceAspect. The destination offset handed over is
 * the row-major pixel index, (y − Bounds.Y1) × Width + (x − Bounds.X1), not multiplied by a byte
 * width. The source offset in LoadRegistry is multiplied by 2. lineBuffer is scratch space reused
 * by every ReplaceAspect call.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class NodeSettings : XmlFileQueue
    {
        #region Private fields

        private PdfByteRenderingSurface surface;
        /// <summary>
        /// Sized for LineBufferPixels pixels at two bytes each (16384 × 2 = 32768); count must not
        /// exceed that.
        /// </summary>
        private byte[] lineBuffer;
        private const int LineBufferPixels = 16384;

        #endregion

        #region Internal constructors

        internal NodeSettings(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.lineBuffer = new byte[32768];
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Alpha lands in bits 8–15 and gray in bits 0–7: 0x40C0C0C0 gives (192 × 3) / 3 = 192 and
        /// returns 0x40C0.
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
            // Runs are taken from index 1 through runCount inclusive.
            int i = 1;
            for (var bitmap = scanline.propStore; i <= runCount; i++)
            {
                PageEditor run = scanline.timerInstance[i];
                // With Bounds at (0, 0), Width 50, y 3 and nameMap 4 the destination index is 3 ×
                // 50 + 4 = 154.
                converter.DisconnectActivity(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (run.nameMap - this.surface.Bounds.X1), run.currentHandler, scanline.firstSyncObject, bitmap, run.containerInstance);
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
                // Gray fills the even byte and alpha the odd byte of each pair.
                this.lineBuffer[i * 2 + 0] = (byte)((red + green + blue) / 3);
                this.lineBuffer[i * 2 + 1] = alpha;
            }
            // The destination offset is unscaled; the buffer was filled at 0, so the source start
            // is 0.
            this.timerList.DisconnectActivity(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void LoadRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = source.Width;
            byte[] maskBitmap;
            // For a null mask, one opaque row of source.Width bytes is built. maskRowStep 0 makes
            // every row read it from index 0.
            if (maskSurface == null)
            {
                maskX = 0;
                maskStart = 0;
                maskRowStep = 0;
                maskBitmap = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                {
                    maskBitmap[i] = 0xff;
                }
            }
            else
            {
                // A real mask is indexed at row × source.Width + sourceX, so it is treated as
                // having the source's width.
                maskBitmap = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
            }
            for (int row = 0; row < height; row++)
            {
                // The source must be a PdfByteRenderingSurface, or the cast above throws
                // InvalidCastException.
                this.timerList.DisconnectActivity(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskBitmap, row * maskRowStep + maskStart);
            }
        }
        #endregion
    }
}
