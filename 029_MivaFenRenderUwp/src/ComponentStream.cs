/*
 * Wraps a gray-8 surface, returns it as the mask surface, and copies each span of a ClientLayout
 * row straight into its bitmap at one byte per pixel.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class ComponentStream : DomainContext
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface parentColor;

        internal ComponentStream(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface lockInstance)
        {
            parentColor = lockInstance;
        }

        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface RemoveImage()
        {
            return parentColor;
        }

        internal override void JoinDomain(ClientLayout lockInstance)
        {
            int row = lockInstance.RegisterComponent;
            int spanCount = lockInstance.SelectFile();
            for (int i = 1; i <= spanCount; i++)
            {
                SymbolDictionary span = lockInstance.urlMap[i];
                // Spans are numbered from 1. The destination index is the row offset times the
                // stride plus the column offset: Y1 10, row 12, stride 100, X1 5 and span start 20
                // give 215.
                System.Buffer.BlockCopy(lockInstance.childName, span.childSession, parentColor.Bitmap, (row - parentColor.Bounds.Y1) * parentColor.windowInstance + (span.lockInstance - parentColor.Bounds.X1), span.firstCancel);
            }
        }
    }
}
