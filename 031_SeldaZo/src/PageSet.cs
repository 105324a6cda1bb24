/*
 * Does the same span, colour-row and surface-copy writing as the four-byte writer, but for a
 * surface of two bytes per pixel, a gray byte followed by an alpha byte. Rows go to
 * captionEnabled.OrderActivity at byte offset (x - Bounds.X1) * 2 and row index y - Bounds.Y1.
 * DisableDevice performs the same gray-and-alpha reduction but returns it as one packed int
 * instead of writing bytes.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class PageSet : DeploymentStack
    {
        private StreamConverter surface;
        private byte[] rowBuffer;
        private const int MaxRowPixels = 1 << (8 + 8);

        internal PageSet(StreamConverter surface)
        {
            this.surface = surface;
            // 131072 bytes is 65536 pixels at 2 bytes each, the MaxRowPixels count, so
            // ClearDeployment can convert a row of up to that many pixels.
            rowBuffer = new byte[131072];
        }

        /// <summary>
        /// Gray is the truncated mean of R, G and B, returned with alpha in bits 8-15 and gray in
        /// bits 0-7; for example 0xFF102030 gives (16 + 32 + 48) / 3 = 32 and returns 0xFF20.
        /// </summary>
        internal override int DisableDevice(int color)
        {
            byte xA = (byte)((color >> 24) & 0xff);
            byte xR = (byte)((color >> 16) & 0xff);
            byte xG = (byte)((color >> 8) & 0xff);
            byte xB = (byte)(color & 0xff);

            byte xGray = (byte)((xR + xG + xB) / 3);
            return (xA << 8) | xGray;
        }

        internal override void FreeConnection(ConnectionSerializer spans)
        {
            int xSpanY = spans.ReduceControl;
            int xSpanCount = spans.PublishCommand();

            byte[][] xDest = this.surface.Bitmap;
            // Span entries run from index 1 through PublishCommand's count, so slot 0 is skipped;
            // all spans share the row ReduceControl.
            for (int k = 1; k <= xSpanCount; k++)
            {
                EmulatorList xSpan = spans.currentMessage[k];
                captionEnabled.OrderActivity(xDest[xSpanY - this.surface.Bounds.Y1], (xSpan.urlPosition - this.surface.Bounds.X1) * 2, xSpan.filterEnabled, spans.logHeader, spans.rootUri, xSpan.rootReason);
            }
        }

        internal override void ClearDeployment(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int k = 0; k < count; k++)
            {
                byte xA = (byte)((colors[colorOffset + k] >> 24) & 0xff);
                byte xR = (byte)((colors[colorOffset + k] >> 16) & 0xff);
                byte xG = (byte)((colors[colorOffset + k] >> 8) & 0xff);
                byte xB = (byte)(colors[colorOffset + k] & 0xff);

                // Same truncating mean as DisableDevice, but stored gray first and alpha second,
                // the reverse of the packed int's high-to-low byte order.
                this.rowBuffer[2 * k] = (byte)((xR + xG + xB) / 3);
                this.rowBuffer[(2 * k) + 1] = xA;
            }

            byte[][] xDest = this.surface.Bitmap;
            // Reads from 0, where the buffer is filled from.
            this.captionEnabled.OrderActivity(xDest[y - this.surface.Bounds.Y1], ((x - this.surface.Bounds.X1) * 2), count, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void FormatStub(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceImage = (source as StreamConverter).Bitmap;
            int xOffset = srcX;
            int xMaskChannels = 0;
            byte[][] xSrcMaskBitmap;
            // With no mask, a single row of source.filterLength bytes set to 255 is built and a
            // stride of zero reuses it from offset 0 for every row; with a PdfGray8 mask the
            // stride is one and row k is read from offset srcX.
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

            byte[][] xDest = this.surface.Bitmap;
            for (int k = 0; k < height; k++)
            {
                this.captionEnabled.OrderActivity(xDest[k + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, sourceImage[k + srcY - source.Bounds.Y1], srcX * 2, xSrcMaskBitmap[k * xMaskChannels], xOffset);
            }
        }
    }
}
