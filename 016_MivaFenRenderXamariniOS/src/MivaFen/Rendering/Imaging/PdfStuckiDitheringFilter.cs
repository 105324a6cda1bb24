/*
 * Passes error diffusion weights over three rows, with two to the right and five wide below,
 * summing to 42.
 */
namespace MivaFen.Rendering.Imaging
{
    public class PdfStuckiDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfStuckiDitheringFilter()
            : base(new int[][] {
                new int[]{ 8, 4 },
                new int[]{ 2, 4, 8, 4, 2 },
                new int[]{ 1, 2, 4, 2, 1 }
            })
        {
        }
    }
}
