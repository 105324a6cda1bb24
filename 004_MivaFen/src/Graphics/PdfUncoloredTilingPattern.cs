using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>Represents an uncolored tiling pattern.</summary>
	public class PdfUncoloredTilingPattern : PdfTilingPattern
	{
		/// <summary>Initializes an instance of the PdfUncoloredTilingPattern class.</summary>
		/// <param name="width">A value representing the bounding width of the tiling pattern.</param>
		/// <param name="height">A value representing the bounding height of the tiling pattern.</param>
		public PdfUncoloredTilingPattern(double width, double height) : base(width, height)
		{
			// PaintType 2 marks the pattern as uncoloured, so colour is given when the pattern is
			// applied.
			PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2.0);
		}
	}
}
