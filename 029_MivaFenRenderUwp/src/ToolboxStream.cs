using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Callback that draws a shading with the given graphics state.
	/// </summary>
	internal delegate void ToolboxStream(GraphicShading sh, PdfRenderingGraphicsState gs);
}
