/*
 * Declares the callback signatures used by the renderer. Most take a PdfRenderingGraphicsState,
 * together with either a path and fill settings, a pattern dictionary, a form stream or an image.
 * It also defines a small four-value enum.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal delegate void AddinContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void ConnectionFactory(PdfRenderingGraphicsState gs);
    internal delegate void DialogToken(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
    internal delegate void IconConverter(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void OptionsQueue(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
    internal delegate void ProcessToken(PdfRenderingGraphicsState gs);
    internal delegate void RegistryOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
    /// <summary>
    /// The four members take the default values 0 to 3 in declaration order.
    /// </summary>
    internal enum RegistryTable
    {
        keywordsAvailable,
        lastUserData,
        namesCount,
        handlerCollection
    }
    internal delegate void SolutionSerializer(GraphicImage img, PdfRenderingGraphicsState gs);
    internal delegate void TemplateList(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
