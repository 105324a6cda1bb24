/*
 * Delegate type for a callback that receives only the graphics state when the blend mode is set.
 */
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void SetBlendModeHandler(PdfRenderingGraphicsState gs);
}
