using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
 /// <summary>
 /// Callback taking a path, state, fill mode and text-path flag.
 /// </summary>
 internal delegate void FunctionInfo(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
