/*
 * Declares a callback type taking only a rendering graphics state, the same signature as
 * NodeOptions.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal delegate void TeltanexService(MivaFen.Rendering.PdfRenderingGraphicsState gs);

}
