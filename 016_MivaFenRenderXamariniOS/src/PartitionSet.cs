/*
 * Declares a callback that takes a shading and the current graphics state.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal delegate void PartitionSet(GraphicShading sh, PdfRenderingGraphicsState gs);
}
