/*
 * Declares internal callback types that receive the current rendering graphics state, alone or
 * together with a path, an image, a fill mode or a flag marking text paths.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ActivityToken(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);
    internal delegate void BookmarkDesigner(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
    internal delegate void DialogFactory(MivaFen.Rendering.PdfRenderingGraphicsState gs);
    /// <summary>
    /// PaneType and StoreSite share one signature, as do the three state-only types, but as
    /// distinct delegate types their instances cannot be assigned to one another.
    /// </summary>
    internal delegate void PaneType(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
    internal delegate void PluginSettings(MivaFen.Rendering.PdfRenderingGraphicsState gs);
    internal delegate void SolutionDictionary(MivaFen.Rendering.PdfRenderingGraphicsState gs);
    internal delegate void StoreSite(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
