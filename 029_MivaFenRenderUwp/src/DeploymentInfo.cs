/*
 * Copies scanline coverage spans straight into the rows of a gray mask surface, which
 * DisconnectStream returns.
 */
namespace MivaFen.Render.Uwp
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class DeploymentInfo : TeltanexConverter
    {
        private PdfGray8StripRenderingSurface maskSurface;

        internal DeploymentInfo(PdfGray8StripRenderingSurface surface)
        {
            maskSurface = surface;
        }

        internal override IMaskRenderingSurface DisconnectStream()
        {
            return maskSurface;
        }

        internal override void OrderStore(ClientSettings scanline)
        {
            int p = scanline.ChangeTeltanex;
            int count = scanline.OrderDockingPane();
            // Spans come from childUrl indexes 1 through count. Each one copies activeTimer bytes
            // from currentWrapper at wrapperMap into row p, at the span's column relative to the
            // mask bounds.
            for (int i = 1; i <= count; i++)
            {
                DialogQueue pt = scanline.childUrl[i];
                Buffer.BlockCopy(scanline.currentWrapper, pt.wrapperMap, maskSurface.Bitmap[p - maskSurface.Bounds.Y1], pt.rootPath - maskSurface.Bounds.X1, pt.activeTimer);
            }
        }
    }
}
