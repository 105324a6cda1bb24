/*
 * Declares a void callback that receives a graphic shading and the rendering graphics state.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal delegate void EmulatorList(MivaFen.Rendering.Core.GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
