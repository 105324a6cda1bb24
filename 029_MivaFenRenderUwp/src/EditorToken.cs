/*
 * Writes into a byte surface from gray-alpha pixel data. Span fills pass the scope buffer straight
 * to messageList.JoinDeployment. FormatDomain first turns ARGB integers into two-byte gray-alpha
 * pairs in a scratch buffer, then makes the same call. CopyDeployment feeds rows of a source
 * surface whose offsets are doubled for two bytes per pixel, while destination offsets are never
 * scaled.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class EditorToken : CommandProvider
    {
        private PdfByteRenderingSurface surface;

        private byte[] Width;
        private const int MaxPixelCount = 16384;

        internal EditorToken(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Holds up to 16384 gray-alpha pairs; larger counts would index past it and throw.
            Width = new byte[MaxPixelCount * 2];
        }

        internal override int AddMenu(int color)
        {
            // Gray-alpha packing puts alpha high and the color mean low. For 0x40FFFFFF the mean
            // is 255 and the result is 0x40FF.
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

            for (int i = 1; i <= num_spans; i++)
            {
                PluginDesigner span = scope.previousReason[i];

                // The destination offset is row * surface width + column, unscaled. Spans are read
                // from index 1 to the DeployPackage count.
                messageList.JoinDeployment(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.keywordsSet - surface.Bounds.X1), span.handlerInstance, scope.addressCount, scope.managerHandle, span.wrapperCollection);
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

            messageList.JoinDeployment(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count, Width, 0, message, location);
        }

        internal override void CopyDeployment(PdfRenderingSurface src, int x, int y, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int opacity)
        {
            byte[] srcdata = ((PdfByteRenderingSurface)src).Bitmap;

            int maskX = x;
            int maskWidth = src.Width;

            byte[] maskdata;

            if (mask == null)
            {
                // With no mask, an all-0xff row is built, and maskWidth 0 pins every row to it.
                // Otherwise, mask row i starts at i * src.Width + x.
                maskX = 0;
                maskWidth = 0;
                opacity = 0;

                maskdata = new byte[src.Width];

                for (int i = 0; i < src.Width; i++)
                {
                    maskdata[i] = 0xff;
                }
            }
            else
            {
                maskdata = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // The source offset is doubled. For example, source row 1 and column 4 in a
                // 50-wide surface give (1 * 50 + 4) * 2 = 108.
                messageList.JoinDeployment(surface.Bitmap, (i + dstY - surface.Bounds.Y1) * surface.Width + (dstX - surface.Bounds.X1), width, srcdata, ((i + y - src.Bounds.Y1) * src.Width + (x - src.Bounds.X1)) * 2, maskdata, i * maskWidth + maskX);
            }
        }
    }
}
