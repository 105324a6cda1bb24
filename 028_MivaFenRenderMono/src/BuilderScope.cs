using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	///  This delegate defines a method signature for the scope of builder.
	/// </summary>
	/// <param name="gs">
	///  Specifies graphcis state bounds.
	/// </param>
	internal delegate void BuilderScope(PdfRenderingGraphicsState gs);
}
