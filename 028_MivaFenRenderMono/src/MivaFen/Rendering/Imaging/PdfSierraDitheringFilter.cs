/*
 * Three-row error diffusion: 5 and 3 to the right, then a five-wide and a three-wide row below,
 * out of 32.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfSierraDitheringFilter : PdfErrorDiffusionDitheringFilter
	{
		public PdfSierraDitheringFilter() : 
			base(new int[][]	{	new int[] {    5,    3 },
									new int[] {    2,    4,   5,   4,   2 },
									new int[] {    2,    3,   2 }})
		{

		}
	}
}
