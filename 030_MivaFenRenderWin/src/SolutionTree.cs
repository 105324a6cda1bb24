using MivaFen.Rendering;


namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represent method that changes current class used to render graphics.
	/// </summary>
	/// <param name="gs">Rendering graphics state.</param>
	internal delegate void SolutionTree(PdfRenderingGraphicsState gs);

}
