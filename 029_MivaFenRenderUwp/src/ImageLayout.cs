namespace MivaFen.Render.Uwp
{
    internal delegate void ImageLayout(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
