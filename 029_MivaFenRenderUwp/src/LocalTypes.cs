using System.Collections.Concurrent;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Callback receiving a rendering graphics state.
    /// </summary>
    internal delegate void EditorStream(PdfRenderingGraphicsState gs);

    internal delegate void ToolbarLayout(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal delegate void ConfigDesigner(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

    /// <summary>
    /// Callback for drawing a form XObject stream, flagged when it is a Type 3 glyph.
    /// </summary>
    internal delegate void NetworkOptions(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

    internal enum MenuItemEventArgs
    {
        valuesDisposed,
        activeTimer,
        currentContainer,
        previousReason,
        timerCollection
    }

    internal enum NodeFactory
    {
        valuesDisposed,
        activeTimer,
        currentContainer,
        previousReason
    }
}
