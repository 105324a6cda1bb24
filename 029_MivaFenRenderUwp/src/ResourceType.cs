namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Span writer for a strip surface that keeps one byte array per row; rows are addressed
    /// relative to the surface bounds.
    /// </summary>
    internal class ResourceType : MenuItemEditor
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;

        internal ResourceType(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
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

                // Each span copies its coverage bytes from the span list's line buffer, starting
                // at the span's offset, into the row's byte array at the span's x relative to the
                // surface's left edge.
                System.Buffer.BlockCopy(spans.previousLine, span.query, surface.Bitmap[line - surface.Bounds.Y1], span.childSession - surface.Bounds.X1, span.firstId);
            }
        }
    }
}
