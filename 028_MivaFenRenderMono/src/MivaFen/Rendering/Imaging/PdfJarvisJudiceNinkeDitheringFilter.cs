/*
 * Spreads error as 7 and 5 to the right, then two five-wide rows below, out of a total of 48.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfJarvisJudiceNinkeDitheringFilter : PdfErrorDiffusionDitheringFilter
	{
		public PdfJarvisJudiceNinkeDitheringFilter() :
			base(new int[][]	{	new int[] {    7,    5 },
									new int[] {    3,    5,   7,   5,   3 },
									new int[] {    1,    3,   5,   3,   1 }})
		{

		}
	}
}
