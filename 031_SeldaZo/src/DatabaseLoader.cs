using MivaFen.Rendering;

namespace SeldaZo
{
	/// <summary>
	/// Callback that receives the graphics state being applied.
	/// </summary>
	internal delegate void DatabaseLoader(PdfRenderingGraphicsState gs);
}
