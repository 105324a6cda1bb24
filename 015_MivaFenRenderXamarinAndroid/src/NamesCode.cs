/*
 * Declares three delegate types, each taking a PdfRenderingGraphicsState, plus either an image, a
 * path with fill mode and text-path flag, or nothing more.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void SolutionSite(GraphicImage img, PdfRenderingGraphicsState gs);
    internal delegate void PluginDictionary(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void FormOptions(PdfRenderingGraphicsState gs);
}
