using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Callback that gets a path, the graphics state, a fill mode and whether the path is text.
	/// </summary>
	internal delegate void ComponentTable(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
