/*
 * Builds a tiling pattern whose content stream sets PaintType 2, the kind DeployDatabase creates
 * for PaintType 2.
 */
namespace MivaFen.Graphics
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public class PdfUncoloredTilingPattern : PdfTilingPattern
	{
		public PdfUncoloredTilingPattern(double width, double height)
			: base(width, height)
		{
			PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
		}
	}
}
