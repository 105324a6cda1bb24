/*
 * Writes span coverage directly into an 8-bit gray surface and returns that surface as the mask
 * target. For each span, BlockCopy moves its bytes from the token's previousLine into the surface,
 * at the span's row and column relative to the bounds.
 */
namespace MivaFen.Render.Uwp
{
    internal class DiskLoader : MenuItemEditor
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface;

        internal DiskLoader(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface PrintPackage()
        {
            return surface;
        }

        internal override void QuoteBitmap(AssemblyToken spans)
        {
            int line = spans.ClearDatabase;

            for (int count = spans.ViewComponent(), i = 1; i <= count; i++)
            {
                MenuService span = spans.log[i];

                // BlockCopy counts bytes, and both arrays hold bytes, so the count equals the span
                // length in pixels.
                System.Buffer.BlockCopy(spans.previousLine, span.query, surface.Bitmap, (line - surface.Bounds.Y1) * surface.Width + (span.childSession - surface.Bounds.X1), span.firstId);
            }
        }
    }
}
