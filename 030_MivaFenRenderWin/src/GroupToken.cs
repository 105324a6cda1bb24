/*
 * Callback taking a shading object together with the current rendering graphics state.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void GroupToken(GraphicShading sh, PdfRenderingGraphicsState gs);
}
