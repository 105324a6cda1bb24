/*
 * Supplies the error diffusion base with two weights to the right and two rows of five below,
 * summing to 48.
 */
namespace MivaFen.Rendering.Imaging
{
    public class PdfJarvisJudiceNinkeDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfJarvisJudiceNinkeDitheringFilter()
            : base(new int[][] {
                new int[]{ 7, 5 },
                new int[]{ 3, 5, 7, 5, 3 },
                new int[]{ 1, 3, 5, 3, 1 }
            })
        {
        }
    }
}
