/*
 * Delegate type for a callback that receives only the graphics state when a soft mask ends.
 */
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void EndSoftMaskHandler(PdfRenderingGraphicsState gs);
}
