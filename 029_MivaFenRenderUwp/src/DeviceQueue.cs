/*
 * Renders into a gray surface stored as an array of rows, where each row holds two bytes per
 * pixel: gray, then alpha. Every operation picks the destination row as y minus the top bound. It
 * hands that row to messageList.JoinDeployment with a column offset relative to the left bound.
 * FormatDomain first converts ARGB integers to gray-alpha pairs in a scratch buffer.
 * CopyDeployment walks source rows alongside mask rows.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class DeviceQueue : CommandProvider
    {
        private PdfGray8StripRenderingSurface surface;

        byte[] Width;
        private const int MaxPixelCount = 65536;

        internal DeviceQueue(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // There is room for 65536 two-byte pixels per FormatDomain call; larger counts would
            // index past the buffer and throw.
            Width = new byte[MaxPixelCount * 2];
        }

        internal override int AddMenu(int color)
        {
            // Returns alpha shifted into the high byte above the integer mean of red, green and
            // blue. For 0xFF306090 the mean is (48 + 96 + 144) / 3 = 96, which gives 0xFF60.
            byte alpha = (byte)((color >> 24) & 0xff);
            byte red = (byte)((color >> 16) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)(color & 0xff);

            byte average = (byte)((red + green + blue) / 3);

            return alpha << 8 | average;
        }

        internal override void UnregisterNetwork(AddinScope scope)
        {
            int y = scope.ViewActivator;
            int num_spans = scope.DeployPackage();

            int i;

            PluginDesigner span;

            byte[][] arr = surface.Bitmap;

            for (i = 1; i <= num_spans; i++)
            {
                span = scope.previousReason[i];

                // Spans run from index 1 to the DeployPackage count. The destination column here
                // is not doubled, while the source column in CopyDeployment is.
                messageList.JoinDeployment(arr[y - surface.Bounds.Y1], span.keywordsSet - surface.Bounds.X1, span.handlerInstance, scope.addressCount, scope.managerHandle, span.wrapperCollection);
            }
        }

        internal override void FormatDomain(int x, int y, int count, int[] converters, int readIndex, byte[] message, int location)
        {
            byte b;

            byte r;

            byte g;
            byte alpha;

            int i;
            for (i = 0; i < count; i++)
            {
                alpha = (byte)((converters[readIndex + i] >> 24) & 0xff);

                r = (byte)((converters[readIndex + i] >> 16) & 0xff);

                g = (byte)((converters[readIndex + i] >> 8) & 0xff);

                b = (byte)(converters[readIndex + i] & 0xff);

                Width[2 * i] = (byte)((r + g + b) / 3);

                Width[(2 * i) + 1] = alpha;
            }

            byte[][] arr = surface.Bitmap;

            messageList.JoinDeployment(arr[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, Width, 0, message, location);
        }

        internal override void CopyDeployment(PdfRenderingSurface src, int x, int y, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int opacity)
        {
            byte[][] srcdata = ((ResourceResolver)(object)src).Bitmap;

            int maskX = x;

            int maskWidth = 0;

            byte[][] maskdata;

            if (mask == null)
            {
                opacity = 0;

                maskX = 0;

                // With no mask, one all-0xff row is built, and maskWidth stays 0 so maskdata[i *
                // 0] always picks it from column 0. A mask sets maskWidth to 1, so row i uses mask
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

            byte[][] arr = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                messageList.JoinDeployment(arr[i + dstY - surface.Bounds.Y1], dstX - surface.Bounds.X1, width, srcdata[i + y - src.Bounds.Y1], (x - src.Bounds.X1) * 2, maskdata[i * maskWidth], maskX);
            }
        }
    }
}
