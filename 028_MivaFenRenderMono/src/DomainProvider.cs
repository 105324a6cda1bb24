using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	///  This delegate defines a method signature for the domain provider.
	/// </summary>
	/// <param name="gs">
	///  Specifies graphcis state bounds.
	/// </param>
	internal delegate void DomainProvider(PdfRenderingGraphicsState gs);
}
