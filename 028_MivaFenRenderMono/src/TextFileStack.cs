using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	///  This delegate defines a method signature for the content checker.
	/// </summary>
	/// <param name="path">
	///  Specifies extensible path bounds.
	/// </param>
	/// <param name="gs">
	///  Specifies graphcis state bounds.
	/// </param>
	/// <param name="isTextPath">
	///  Specifies text path bounds.
	/// </param>
	internal delegate void TextFileStack(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
