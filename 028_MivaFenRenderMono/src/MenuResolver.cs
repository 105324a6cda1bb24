using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	///  This delegate defines a method signature for the menu resolver.
	/// </summary>
	/// <param name="path">
	///  Specifies extensible path bounds.
	/// </param>
	/// <param name="gs">
	///  Specifies graphcis state bounds.
	/// </param>
	/// <param name="fillMode">
	///  Specifies fill mode bounds.
	/// </param>
	/// <param name="isTextPath">
	///  Specifies text path bounds.
	/// </param>
	internal delegate void MenuResolver(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
