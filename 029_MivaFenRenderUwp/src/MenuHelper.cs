using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Callback that draws an image with the given graphics state.
	/// </summary>
	internal delegate void MenuHelper(GraphicImage img, PdfRenderingGraphicsState gs);
}
