/*
 * Delegate type for a callback that receives only the graphics state when it is restored.
 */
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void RestoreGraphicsStateHandler(PdfRenderingGraphicsState gs);
}
