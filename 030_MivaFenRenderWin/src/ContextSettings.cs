/*
 * Same signature as AssemblyEventArgs, but the two delegate types don't convert to each other; a
 * matching method converts to either.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal delegate void ContextSettings(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
