/*
 * Declares a delegate with ClientService's parameters: path, graphics state, fill mode, text-path
 * flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Mono
{
    internal delegate void CommandContext (ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
