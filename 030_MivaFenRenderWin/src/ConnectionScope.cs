using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represent method that sets fill or stroke pattern.
	/// </summary>
	/// <param name="cosPattern">PDF native pattern object.</param>
	/// <param name="gs">Rendering graphics state.</param>
	/// <param name="isStroke">True for stroke pattern and false for fill pattern.</param>
	internal delegate void ConnectionScope(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

}
