using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an uncolored tiling Pdf pattern that uses the form Pdf xobject to define repeating Pdf graphics object stream.
	/// </summary>
	public class PdfUncoloredTilingPattern : PdfTilingPattern
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfUncoloredTilingPattern"/> class.
		/// </summary>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		public PdfUncoloredTilingPattern(double width, double height) : base (width, height)
		{			
			// PaintType 2 marks the pattern as uncolored: its color comes from where the pattern
			// is used.
			PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
		}
	}
}
