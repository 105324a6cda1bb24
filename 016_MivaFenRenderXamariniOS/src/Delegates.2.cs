/*
 * Declares four internal void delegate types that each receive the rendering graphics state; one
 * adds a pattern dictionary and a stroke flag, and another adds a shading.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void ConnectionQueue(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

	internal delegate void DeploymentDesigner(GraphicShading sh, PdfRenderingGraphicsState gs);
	
	/// <summary>
	/// FormTree and LineScope share one signature but remain distinct types, so an instance of one
	/// cannot be assigned to the other.
	/// </summary>
	internal delegate void FormTree(PdfRenderingGraphicsState gs);
	
	internal delegate void LineScope(PdfRenderingGraphicsState gs);
}
