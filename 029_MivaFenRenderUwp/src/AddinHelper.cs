namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// No fill mode is passed, unlike the three fill-mode delegates.
    /// </summary>
    internal delegate void AddinHelper(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);
}
