/*
 * Draws onto a PdfByteRenderingSurface kept as one flat byte array with four bytes per pixel,
 * through timerList.SplitResource. The byte offset is ((y − Bounds.Y1) × Width + (x − Bounds.X1))
 * × 4 in every path. ReplaceAspect first unpacks ARGB ints into R, G, B, A bytes in a reused
 * scratch row. LoadRegistry copies rectangles from another flat byte surface of the same layout,
 * one row per call.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class ResourceFactory : XmlFileQueue
    {
        #region Private fields

        private PdfByteRenderingSurface surface;
        /// <summary>
        /// Holds LineBufferPixels pixels at four bytes each (32768 × 4 = 131072); count must fit.
        /// </summary>
        private byte[] lineBuffer;
        private const int LineBufferPixels = 32768;

        #endregion

        #region Internal constructors

        internal ResourceFactory(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.lineBuffer = new byte[131072];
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
            // timerInstance is walked from 1 through runCount inclusive.
            for (int i = 1; i <= runCount; i++)
            {
                PageEditor run = scanline.timerInstance[i];
                // With Bounds at (0, 0), Width 100, y 1 and nameMap 3 the byte offset is (100 + 3)
                // × 4 = 412.
                converter.SplitResource(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (run.nameMap - this.surface.Bounds.X1)) * 4, run.currentHandler, offsets, bitmap, run.containerInstance);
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
            // The buffer starts at 0, so the source read starts at 0.
            this.timerList.SplitResource(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void LoadRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = source.Width;
            byte[] maskBitmap;
            // A null mask is replaced by one opaque row, and a row step of 0 keeps every row
            // reading it from 0.
            if (maskSurface == null)
            {
                maskX = 0;
                maskStart = 0;
                maskRowStep = 0;
                maskBitmap = new byte[source.Width];
                for (int i = 0; i < maskBitmap.Length; i++)
                {
                    maskBitmap[i] = 0xff;
                }
            }
            else
            {
                // A real mask is indexed at row × source.Width + sourceX, sharing the source's row
                // length.
                maskBitmap = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
            }
            for (int row = 0; row < height; row++)
            {
                // The source must be a PdfByteRenderingSurface, or the cast above throws
                // InvalidCastException.
                this.timerList.SplitResource(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 4, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBitmap, row * maskRowStep + maskStart);
            }
        }
        #endregion
    }
}
