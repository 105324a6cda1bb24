/*
 * Writes spans, converted colour rows and surface-to-surface copies into a byte strip surface at
 * four bytes per pixel, handing each destination row and byte offset to
 * captionEnabled.ShowDatabase. Device x becomes a byte offset as (x - Bounds.X1) * 4 and device y
 * a row index as y - Bounds.Y1, so coordinates must lie inside the surface bounds.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class CommandSet : DeploymentStack
    {
        private PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// Scratch row reused by every ClearDeployment call, so its content holds only until the
        /// next call.
        /// </summary>
        private byte[] rowBuffer;
        private const int MaxRowPixels = 1 << (8 + 8);

        internal CommandSet(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // 262144 bytes is 65536 pixels at 4 bytes each, which matches MaxRowPixels, so a row
            // of count up to 65536 fits.
            rowBuffer = new byte[262144];
        }

        /// <summary>
        /// Spans are read from index 1 through the count returned by PublishCommand, so slot 0 of
        /// currentMessage is not drawn; every span goes to the single row ReduceControl.
        /// </summary>
        internal override void FreeConnection(ConnectionSerializer spans)
        {
            int xSpanY = spans.ReduceControl;
            int xSpanCount = spans.PublishCommand();
            for (int k = 1; k <= xSpanCount; k++)
            {
                EmulatorList xSpan = spans.currentMessage[k];
                captionEnabled.ShowDatabase(this.surface.Bitmap[xSpanY - this.surface.Bounds.Y1], ((xSpan.urlPosition - this.surface.Bounds.X1) * 4), xSpan.filterEnabled, spans.logHeader, spans.rootUri, xSpan.rootReason);
            }
        }

        internal override void ClearDeployment(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            // Each ARGB int is unpacked into R, G, B, A byte order; for example 0x80FF4020 becomes
            // FF, 40, 20, 80 at offsets 4k to 4k+3.
            for (int k = 0; k < count; k++)
            {
                this.rowBuffer[(4 * k) + 3] = (byte)((colors[colorOffset + k] >> 24) & 0xff);
                this.rowBuffer[(4 * k)] = (byte)((colors[colorOffset + k] >> 16) & 0xff);
                this.rowBuffer[(4 * k) + 1] = (byte)((colors[colorOffset + k] >> 8) & 0xff);
                this.rowBuffer[(4 * k) + 2] = (byte)(colors[colorOffset + k] & 0xff);
            }

            // The buffer is filled from index 0 and read from index 0, so every converted pixel
            // is blended.
            this.captionEnabled.ShowDatabase(this.surface.Bitmap[y - this.surface.Bounds.Y1], ((x - this.surface.Bounds.X1) * 4), count, this.rowBuffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// With no mask, a one-row mask of source.filterLength bytes all set to 255 is built, and a
        /// row stride of zero makes every row k read that same row from offset 0; with a PdfGray8
        /// mask the stride is one, so row k of the mask is read from offset srcX.
        /// </summary>
        internal override void FormatStub(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceImage = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int xOffset = srcX;
            int xMaskChannels = 0;
            byte[][] xSrcMaskBitmap;
            if (mask == null)
            {
                maskX = 0;
                xOffset = 0;
                xSrcMaskBitmap = new byte[1][];
                xSrcMaskBitmap[0] = new byte[source.filterLength];
                for (int t = 0; t < source.filterLength; t++)
                {
                    xSrcMaskBitmap[0][t] = 255;
                }
            }
            else
            {
                xMaskChannels = 1;
                xSrcMaskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int k = 0; k < height; k++)
            {
                this.captionEnabled.ShowDatabase(this.surface.Bitmap[k + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourceImage[k + srcY - source.Bounds.Y1], srcX * 4, xSrcMaskBitmap[k * xMaskChannels], xOffset);
            }
        }
    }
}
