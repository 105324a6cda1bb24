/*
 * Copies span coverage from a LineEventArgs row into an 8-bit mask held as one byte array per row,
 * and returns that mask from CleanDeployment; it matches DialogInfo except for this row-array
 * layout of the target.
 */
namespace MivaFen.Render.Win
{
    internal class LineDesigner :
        ConnectionInvoker
    {
        private MivaFen.Rendering.
            RenderingSurfaces.
            PdfGray8StripRenderingSurface
            maskSurface;

        internal LineDesigner(
            MivaFen.Rendering.
                RenderingSurfaces.
                PdfGray8StripRenderingSurface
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
                // The row is Bitmap[y - Bounds.Y1] and the column x - Bounds.X1, so with X1 = 4 a
                // span starting at x = 9 fills from index 5; childManager bytes are copied because
                // both arrays hold one byte per pixel.
                System.Buffer.
                    BlockCopy(
                        line.
                            timerEnabled, span.
                            firstId,
                        maskSurface
                            .Bitmap[y -
                                    maskSurface.
                                        Bounds.Y1],
                        span.previousWindow -
                        maskSurface.Bounds.X1,
                        span.childManager);
            }
        }
    }
}
