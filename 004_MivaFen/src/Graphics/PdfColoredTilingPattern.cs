using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>Represents a PDF colored tiling pattern.</summary>
	public class PdfColoredTilingPattern : PdfTilingPattern
	{
		/// <summary>Initializes an instance of the PDFColoredTilingPattern class.</summary>
		/// <param name="width">A value representing the bounding width of the tiling pattern.</param>
		/// <param name="height">A value representing the bounding height of the tiling pattern.</param>
		public PdfColoredTilingPattern(double width, double height) : base(width, height)
		{
			// PaintType 1 marks the pattern as coloured, so its content stream supplies its own
			// colours.
			PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1.0);
		}
	}
}
