/*
 * Declares void callbacks receiving a shading or path plus a rendering graphics state; the path
 * ones add a fill mode and text-path flag.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal delegate void ShadingHandler(MivaFen.Rendering.Core.GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);

	/// <summary>
	/// Its two siblings share this signature, yet an instance of one delegate type does not
	/// implicitly convert to another.
	/// </summary>
	internal delegate void PathHandler(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	internal delegate void PathCallback(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

	internal delegate void PathDrawHandler(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
