using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
	/// <summary>
	///  This delegate defines a method signature for the driver.
	/// </summary>
	/// <param name="gs">
	///  Specifies graphcis state bounds.
	/// </param>
	internal delegate void NetworkList(PdfRenderingGraphicsState gs);
}
