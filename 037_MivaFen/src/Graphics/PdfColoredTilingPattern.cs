using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a colored tiling Pdf pattern that uses the form Pdf xobject to define repeating Pdf graphics object stream.
	/// </summary>
	public class PdfColoredTilingPattern : PdfTilingPattern
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfColoredTilingPattern"/> class.
		/// </summary>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		public PdfColoredTilingPattern(double width, double height) : base (width, height)
		{			
			// PaintType 1 marks the pattern as colored: its content supplies its own colors.
			PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1);
		}
	}
}
