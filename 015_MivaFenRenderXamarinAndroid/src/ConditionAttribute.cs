using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Android
{
	/// <param name="img">Current image renderer</param>
	/// <param name="gs">Current PdfRenderingGraphicsState used for rendering the image.</param>
	internal delegate void ConditionAttribute(GraphicImage img, PdfRenderingGraphicsState gs);
}
