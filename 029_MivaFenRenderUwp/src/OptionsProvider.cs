/*
 * Renders spans into an 8-bit gray surface by copying the row's coverage bytes straight into its
 * flat bitmap, and returns that same surface as the mask through SearchVector.
 */
namespace MivaFen.Render.Uwp
{
    internal class OptionsProvider : WindowService
    {
        private Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface;
        internal OptionsProvider(Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }
        internal override Rendering.RenderingSurfaces.IMaskRenderingSurface SearchVector()
        {
            return surface;
        }
        internal override void DisableAction(DiskDictionary scanLine)
        {
            int y = scanLine.ExtractControl;
            int spanCount = scanLine.BatchBuildFile();
            for (int i = 1; i <= spanCount; i++)
            {
                MethodSite span = scanLine.previousNode[i];
                // The destination is the row times the stride surface.childName plus the column: y
                // 5, Y1 2, stride 100, x 30 and X1 10 give 320.
                System.Buffer.BlockCopy(scanLine.logPosition, span.messageEnabled, surface.Bitmap, (y - surface.Bounds.Y1) * surface.childName + (span.dataDisposed - surface.Bounds.X1), span.generatorToken);
            }
        }
    }
}
