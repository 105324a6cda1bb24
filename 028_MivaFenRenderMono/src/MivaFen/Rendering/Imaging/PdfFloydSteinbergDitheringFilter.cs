/*
 * Error diffusion with weight 7 to the right and 3, 5, 1 below, out of 16.
 */
namespace MivaFen.Rendering.Imaging
{
	public class PdfFloydSteinbergDitheringFilter : PdfErrorDiffusionDitheringFilter
	{
		public PdfFloydSteinbergDitheringFilter() :
			base(new int[][]	{	new int[] {    7 },
									new int[] {    3,    5,    1 }})
		{

		}
	}
}
