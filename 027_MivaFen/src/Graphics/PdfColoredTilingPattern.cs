/*
 * Builds a tiling pattern whose content stream sets PaintType 1, the kind DeployDatabase creates
 * for PaintType 1.
 */
namespace MivaFen.Graphics
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public class PdfColoredTilingPattern : PdfTilingPattern
	{
		public PdfColoredTilingPattern(double width, double height)
			: base(width, height)
		{
			PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1);
		}
	}
}
