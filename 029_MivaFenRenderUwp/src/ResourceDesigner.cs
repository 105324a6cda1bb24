/*
 * Writes into a strip surface of int rows with one packed integer per pixel, so offsets are plain
 * column counts. Span fills, FormatDomain and CopyDeployment all hand a destination row to
 * messageList.SaveAddin. FormatDomain passes its integer array through unchanged, with no scratch
 * buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ResourceDesigner : CommandProvider
    {
        private PdfStripRenderingSurface<int> surface;

        internal ResourceDesigner(PdfStripRenderingSurface<int> stripRenderingSurface)
        {
            surface = stripRenderingSurface;
        }

        internal override void UnregisterNetwork(AddinScope scope)
        {
            int y = scope.ViewActivator;

            int num_spans = scope.DeployPackage();

            for (int i = 1; i <= num_spans; i++)
            {
                PluginDesigner span = scope.previousReason[i];

                // Spans run from index 1 to the DeployPackage count. The row is y minus the top
                // bound.
                messageList.SaveAddin(surface.Bitmap[y - surface.Bounds.Y1], span.keywordsSet - surface.Bounds.X1, span.handlerInstance, scope.addressCount, scope.managerHandle, span.wrapperCollection);
            }
        }

        internal override void FormatDomain(int x, int y, int count, int[] possibilityTypes, int readIndex, byte[] message, int location)
        {
            messageList.SaveAddin(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, possibilityTypes, readIndex, message, location);
        }

        internal override void CopyDeployment(PdfRenderingSurface src, int x, int y, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int opacity)
        {
            int[][] srcdata = ((PdfStripRenderingSurface<int>)src).Bitmap;

            int maskX = x;

            int maskWidth = 0;

            byte[][] maskdata;

            if (mask == null)
            {
                opacity = 0;

                maskX = 0;

                // With no mask, a single all-0xff row is built and used for every row, because
                // maskWidth stays 0. With a mask, maskWidth 1 selects mask row i starting at
                // column x.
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
                // Source and destination offsets are both unscaled pixel columns, each relative to
                // its own surface's bounds.
                messageList.SaveAddin(surface.Bitmap[i + dstY - surface.Bounds.Y1], dstX - surface.Bounds.X1, width, srcdata[i + y - src.Bounds.Y1], x - src.Bounds.X1, maskdata[i * maskWidth], maskX);
            }
        }
    }
}
