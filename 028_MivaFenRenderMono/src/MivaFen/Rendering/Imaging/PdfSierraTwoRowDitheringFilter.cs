/*
 * Two-row diffusion: 4 and 3 to the right and 1, 2, 3, 2, 1 centred below, out of 16.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfSierraTwoRowDitheringFilter : PdfErrorDiffusionDitheringFilter
	{
		public PdfSierraTwoRowDitheringFilter() :
			base(new int[][]	{	new int[] {    4,    3 },
									new int[] {    1,    2,   3,   2,   1 }})
		{

		}
	}
}
