/*
 * Declares a void delegate taking one rendering graphics state argument.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void MenuConverter(PdfRenderingGraphicsState gs);
}
