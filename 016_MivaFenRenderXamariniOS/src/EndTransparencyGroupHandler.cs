/*
 * Delegate type for a callback that receives only the graphics state when a transparency group
 * ends.
 */
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void EndTransparencyGroupHandler(PdfRenderingGraphicsState gs);
}
