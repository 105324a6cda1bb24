/*
 * Delegate type for a callback taking a path, graphics state, fill mode and text-path flag; C#
 * treats it as distinct from ContextSettings.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal delegate void AssemblyEventArgs(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
