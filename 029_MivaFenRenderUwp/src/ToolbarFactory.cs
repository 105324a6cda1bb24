/*
 * Writes rendered pixels into a surface that stores 2 bytes per pixel: gray first, then alpha.
 * Colors are reduced to gray by averaging red, green and blue, and alpha is kept in its own byte.
 * Each method computes a row index and a byte offset relative to the surface bounds, then passes
 * rows to messageList.OrderPane.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ToolbarFactory : CommandProvider
    {
        private ResourceResolver surface;
        private byte[] rowBuffer;
        /// <summary>
        /// At two bytes per pixel, one FormatDomain call can take at most 65536 pixels.
        /// </summary>
        private const int MaxRowPixels = 65536;

        internal ToolbarFactory(ResourceResolver surface)
        {
            this.surface = surface;

            rowBuffer = new byte[MaxRowPixels * 1 * 2];
        }

        /// <summary>
        /// Packs a color with alpha in the high byte and gray, the truncated mean of red, green and
        /// blue, in the low byte. Example: 0x80FF0000 gives alpha 0x80 and gray 255/3 = 85 (0x55),
        /// so the result is 0x8055.
        /// </summary>
        override internal int AddMenu(int argb)
        {
            byte a = (byte)(((argb >> 24) & 0xff));

            byte r = (byte)(((argb >> 16) & 0xff));
            byte g = (byte)(((argb >> 8) & 0xff));
            byte b = (byte)(((argb >> 0) & 0xff));

            byte y = (byte)((r + g + b) / 3);

            return a << 8 | y;
        }

        override internal void UnregisterNetwork(AddinScope scanline)
        {
            int y = scanline.ViewActivator;
            int l = scanline.DeployPackage();

            for (int i = 1; i <= l; i++)
            {
                PluginDesigner t = scanline.previousReason[i];

                // Scanline entries run from 1 through DeployPackage's count inclusive; offsets are
                // 2 bytes per pixel relative to Bounds.X1.
                messageList.OrderPane(this.surface.Bitmap[y - this.surface.Bounds.Y1], (t.keywordsSet - this.surface.Bounds.X1) * 2, t.handlerInstance, scanline.addressCount, scanline.managerHandle, t.wrapperCollection);
            }
        }

        override internal void FormatDomain(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            byte a;
            byte b;
            byte g;
            byte r;

            for (int k = 0; k < count; k++)
            {
                a = (byte)((pixels[offset + k] >> 24) & 0xff);
                r = (byte)((pixels[offset + k] >> 16) & 0xff);
                g = (byte)((pixels[offset + k] >> 8) & 0xff);
                b = (byte)((pixels[offset + k] >> 0) & 0xff);

                // Gray goes to the even index and alpha to the odd one; for example red 30, green
                // 60 and blue 91 average to 60.
                this.rowBuffer[2 * k + 0] = (byte)((r + g + b) / 3);
                this.rowBuffer[2 * k + 1] = (byte)a;
            }

            this.messageList.OrderPane(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.rowBuffer, 0, mask, maskOffset);
        }

        override internal void CopyDeployment(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] kMap = (source as ResourceResolver).Bitmap;
            int kPixelWidth = sourceX;
            int kInc = 0;

            byte[][] aMap;

            // Without a mask, one all-0xff row serves every copied row (kInc 0, offset 0). With a
            // mask, kInc 1 takes one mask row per copied row, starting at offset sourceX.
            if (mask == null)
            {
                maskX = 0;
                kPixelWidth = 0;
                aMap = new byte[1][];
                aMap[0] = new byte[source.Width];
                for (int x = 0; x < aMap[0].Length; x++)
                {
                    aMap[0][x] = 0xff;
                }
            }
            else
            {
                kInc = 1;
                aMap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
            {
                this.messageList.OrderPane(this.surface.Bitmap[y + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, kMap[y + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, aMap[y * kInc], kPixelWidth);
            }
        }
    }
}
