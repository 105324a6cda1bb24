using MivaFen.Core.Cos;
using MivaFen.Rendering;


namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represent method that sets shading pattern.
	/// </summary>
	/// <param name="gs">Rendering graphics state.</param>
	internal delegate void DeploymentSerializer(PdfRenderingGraphicsState gs);

}
