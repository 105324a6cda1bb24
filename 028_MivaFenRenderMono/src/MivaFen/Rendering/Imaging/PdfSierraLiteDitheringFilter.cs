/*
 * Spreads half the error to the right and a quarter each to the pixels below-left and directly
 * below.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfSierraLiteDitheringFilter : PdfErrorDiffusionDitheringFilter
	{
		public PdfSierraLiteDitheringFilter() :
			base(new int[][]	{	new int[] {    2 },
									new int[] {    1,    1 }})
		{

		}
	}
}
