using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Android
{
	/// <param name="sh">Current shading renderer</param>
	/// <param name="gs">Current PdfRenderingGraphicsState used for rendering shading.</param>
	internal delegate void ComponentOptions(GraphicShading sh, PdfRenderingGraphicsState gs);
}
