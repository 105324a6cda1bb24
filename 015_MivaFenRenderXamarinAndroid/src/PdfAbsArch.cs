/*
 * Declares five internal delegate signatures for callbacks that receive a rendering graphics
 * state, one also taking a form XObject stream and a Type 3 glyph flag, one a path, fill mode and
 * text-path flag, plus a five-member enum.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ClientLoader(PdfRenderingGraphicsState gs);
    internal delegate void EditorScope(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
    internal delegate void FileAttribute(PdfRenderingGraphicsState gs);
    internal delegate void PathEventArgs(PdfRenderingGraphicsState gs);
    internal delegate void ProjectSet(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    /// <summary>
    /// Implicit values 0 through 4, with the same names in the same order as the first five members
    /// of ActivatorService.
    /// </summary>
    internal enum ProjectHelper
    {
        handlerDisposed,
        logID,
        variable,
        nextGenerator,
        timerLength
    }
}
