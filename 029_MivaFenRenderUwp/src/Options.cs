namespace MivaFen.Render.Uwp
{
    internal delegate void Options(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
