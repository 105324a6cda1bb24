/*
 * Supplies a fixed error-diffusion weight table to the base dithering filter.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfAtkinsonDitheringFilter : PdfErrorDiffusionDitheringFilter
	{
		public PdfAtkinsonDitheringFilter()
			: base(new[] { new[] { 1, 1 }, new[] { 1, 1, 1 }, new[] { 1 } })
		{
		}
	}
}
