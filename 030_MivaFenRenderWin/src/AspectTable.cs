/*
 * Declares a void callback type that takes a PdfRenderingGraphicsState argument.
 */
namespace MivaFen.Render.Win
{
	using Rendering;

	internal delegate void AspectTable(PdfRenderingGraphicsState gs);
}
