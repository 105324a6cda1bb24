/*
 * Delegate type for a callback that receives only the graphics state when it is saved.
 */
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void SaveGraphicsStateHandler(PdfRenderingGraphicsState gs);
}
