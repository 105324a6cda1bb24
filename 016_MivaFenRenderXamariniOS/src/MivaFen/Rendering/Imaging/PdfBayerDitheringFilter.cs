/*
 * Configures the ordered dithering base filter with a single fixed 4 by 4 byte matrix.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfBayerDitheringFilter : PdfOrderedDitheringFilter
	{
		public PdfBayerDitheringFilter()
			: base(new byte[4, 4] { { 0, 192, 48, 240 }, { 128, 64, 176, 112 }, { 32, 224, 16, 208 }, { 160, 96, 144, 80 } })
		{
		}
	}
}
