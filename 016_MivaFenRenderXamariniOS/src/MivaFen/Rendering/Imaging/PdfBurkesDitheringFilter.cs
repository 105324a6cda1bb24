/*
 * Gives the error-diffusion dithering base filter a fixed two-row weight table.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfBurkesDitheringFilter : PdfErrorDiffusionDitheringFilter
	{
		public PdfBurkesDitheringFilter()
			: base(new[] { new[] { 8, 4 }, new[] { 2, 4, 8, 4, 2 } })
		{

		}
	}
}
