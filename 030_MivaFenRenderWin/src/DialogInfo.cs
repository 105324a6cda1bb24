/*
 * Copies span coverage bytes from a LineEventArgs row directly into an 8-bit mask surface stored
 * as one flat byte array, without blending, and exposes that surface through CleanDeployment.
 */
namespace MivaFen.Render.Win
{
    internal class DialogInfo :
        ConnectionInvoker
    {
        private
            MivaFen.Rendering.
            RenderingSurfaces.
            PdfGray8RenderingSurface
            maskSurface;

        internal DialogInfo(
            MivaFen.Rendering.
                RenderingSurfaces.
                PdfGray8RenderingSurface
                maskSurface)
        {
            this.maskSurface = maskSurface;
        }

        internal override MivaFen.Rendering.
            RenderingSurfaces.
            IMaskRenderingSurface
            CleanDeployment()
        {
            return maskSurface;
        }

        internal override void
            QuoteVector(
                LineEventArgs
                    line)
        {
            int y = line.PublishSymbol;
            int count = line.RegisterSymbol();
            for (int k = 1; k <= count;
                 k++)
            {
                ViewSet
                    span =
                        line.containerAvailable
                            [k];
                // Buffer.BlockCopy counts bytes and both arrays hold one byte per pixel, so
                // childManager pixels are copied; the target index is row-major with nodeMap as
                // the stride, e.g. Bounds X1 10, Y1 5, nodeMap 100 and a span starting at (12, 7)
                // land at 2*100 + 2 = 202.
                System.Buffer.
                    BlockCopy(
                        line.
                            timerEnabled, span.
                            firstId,
                        maskSurface.Bitmap,
                        ((y -
                          maskSurface.Bounds.Y1)*
                         maskSurface.nodeMap +
                         (span.previousWindow -
                          maskSurface.Bounds.
                              X1)), span.childManager);
            }
        }
    }
}
