/*
 * Writes into a strip surface, an array of byte rows with three bytes per pixel, from four-byte
 * pixel data. Each operation picks the destination row as y minus the top bound. It passes that
 * row to messageList.CloseConfig with a byte offset of column * 3. FormatDomain first unpacks ARGB
 * integers into a scratch buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class PackageLayout : CommandProvider
    {
        private PdfStripRenderingSurface<byte> surface;

        private byte[] Width;
        private const int MaxPixelCount = 65536;

        internal PackageLayout(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // There is room for 65536 four-byte pixels per FormatDomain call.
            Width = new byte[MaxPixelCount * 4];
        }

        internal override void UnregisterNetwork(AddinScope scope)
        {
            int y = scope.ViewActivator;

            int num_spans = scope.DeployPackage();

            for (int i = 1; i <= num_spans; i++)
            {
                PluginDesigner span = scope.previousReason[i];

                messageList.CloseConfig(surface.Bitmap[y - surface.Bounds.Y1], (span.keywordsSet - surface.Bounds.X1) * 3, span.handlerInstance, scope.addressCount, scope.managerHandle, span.wrapperCollection);
            }
        }

        internal override void FormatDomain(int x, int y, int count, int[] converters, int readIndex, byte[] message, int location)
        {
            int i;
            for (i = 0; i < count; i++)
            {
                // Alpha goes to byte 3, and red, green and blue go to bytes 0 to 2.
                Width[(4 * i) + 3] = (byte)((converters[readIndex + i] >> 24) & 0xff);

                Width[(4 * i) + 0] = (byte)((converters[readIndex + i] >> 16) & 0xff);

                Width[(4 * i) + 1] = (byte)((converters[readIndex + i] >> 8) & 0xff);

                Width[(4 * i) + 2] = (byte)(converters[readIndex + i] & 0xff);
            }

            messageList.CloseConfig(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, count, Width, 0, message, location);
        }

        internal override void CopyDeployment(PdfRenderingSurface src, int x, int y, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int opacity)
        {
            byte[][] srcdata = ((PdfStripRenderingSurface<byte>)src).Bitmap;

            int maskX = x;
            int maskWidth = 0;

            byte[][] maskdata;

            if (mask == null)
            {
                opacity = 0;
                maskX = 0;

                // With no mask, one all-0xff row is built with maskWidth 0, so maskdata[i * 0]
                // always picks it from column 0. A mask sets maskWidth to 1, so row i uses mask
                // row i starting at column x.
                maskdata = new byte[1][];

                maskdata[0] = new byte[src.Width];

                for (int i = 0; i < maskdata[0].Length; i++)
                {
                    maskdata[0][i] = 0xff;
                }
            }
            else
            {
                maskWidth = 1;

                maskdata = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // Source rows use four bytes per pixel and destination rows three. For example, x
                // - X1 of 5 gives source offset 20, and dstX - X1 of 5 gives destination offset
                // 15.
                messageList.CloseConfig(surface.Bitmap[i + dstY - surface.Bounds.Y1], (dstX - surface.Bounds.X1) * 3, width, srcdata[i + y - src.Bounds.Y1], (x - src.Bounds.X1) * 4, maskdata[i * maskWidth], maskX);
            }
        }
    }
}
