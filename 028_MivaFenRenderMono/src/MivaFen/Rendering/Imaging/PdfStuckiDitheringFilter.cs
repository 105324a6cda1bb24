/*
 * Spreads error as 8 and 4 to the right, then two five-wide rows below, out of a total of 42.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfStuckiDitheringFilter : PdfErrorDiffusionDitheringFilter
	{
		public PdfStuckiDitheringFilter() :
			base(new int[][]	{	new int[] {    8,    4 },
									new int[] {    2,    4,   8,   4,   2 },
									new int[] {    1,    2,   4,   2,   1 }})
		{

		}
	}
}
