using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Fills or strokes a path under the given fill mode; isTextPath marks a path that came from a
	/// text outline.
	/// </summary>
	internal delegate void LineSerializer(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
