/*
 * Renders into a byte surface with four bytes per pixel. Span fills and image copies pass rows to
 * messageList.SaveAddin with offsets scaled by 4. FormatDomain first splits packed ARGB integers
 * into a reusable scratch buffer, with red, green and blue in bytes 0 to 2 and alpha in byte 3.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ConnectionOptions : CommandProvider
    {
        private PdfByteRenderingSurface surface;

        private byte[] Width;
        private const int MaxPixelCount = 32768;

        internal ConnectionOptions(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // The scratch buffer holds four bytes per pixel for up to 32768 pixels per
            // FormatDomain call. Larger counts would index past it and throw.
            Width = new byte[MaxPixelCount * 4];
        }

        internal override void UnregisterNetwork(AddinScope scope)
        {
            int y = scope.ViewActivator;

            int num_spans = scope.DeployPackage();

            for (int i = 1; i <= num_spans; i++)
            {
                PluginDesigner span = scope.previousReason[i];

                messageList.SaveAddin(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.keywordsSet - surface.Bounds.X1)) * 4, span.handlerInstance, scope.addressCount, scope.managerHandle, span.wrapperCollection);
            }
        }

        internal override void FormatDomain(int x, int y, int count, int[] possibilityTypes, int readIndex, byte[] message, int location)
        {
            int i;
            for (i = 0; i < count; i++)
            {
                // Alpha, the top byte of the int, goes last. For example, 0x80102030 becomes 0x10,
                // 0x20, 0x30, 0x80.
                Width[(4 * i) + 3] = (byte)((possibilityTypes[readIndex + i] >> 24) & 0xff);

                Width[(4 * i) + 0] = (byte)((possibilityTypes[readIndex + i] >> 16) & 0xff);

                Width[(4 * i) + 1] = (byte)((possibilityTypes[readIndex + i] >> 8) & 0xff);

                Width[(4 * i) + 2] = (byte)(possibilityTypes[readIndex + i] & 0xff);
            }

            messageList.SaveAddin(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, count, Width, 0, message, location);
        }

        internal override void CopyDeployment(PdfRenderingSurface src, int x, int y, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int opacity)
        {
            byte[] srcdata = ((PdfByteRenderingSurface)src).Bitmap;

            int maskX = x;
            int maskWidth = src.Width;

            byte[] maskdata;

            if (mask == null)
            {
                opacity = 0;
                maskX = 0;
                maskWidth = 0;

                // With no mask, an all-0xff row of src.Width bytes is built, and maskWidth 0 makes
                // every row read it from index 0. With a mask, row i reads from i * src.Width + x.
                // For x 5, width 100 and row 2, that gives 205.
                maskdata = new byte[src.Width];

                for (int i = 0; i < maskdata.Length; i++)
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
                messageList.SaveAddin(surface.Bitmap, ((i + dstY - surface.Bounds.Y1) * surface.Width + (dstX - surface.Bounds.X1)) * 4, width, srcdata, ((i + y - src.Bounds.Y1) * src.Width + (x - src.Bounds.X1)) * 4, maskdata, i * maskWidth + maskX);
            }
        }
    }
}
