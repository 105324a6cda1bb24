using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
 /// <summary>
 /// Callback that fills or strokes a path with the given fill mode.
 /// </summary>
 internal delegate void ActivitySettings(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
