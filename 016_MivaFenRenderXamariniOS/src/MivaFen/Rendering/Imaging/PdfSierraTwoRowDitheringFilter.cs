/*
 * Passes error diffusion weights for the current row and one row of five below, summing to 16.
 */
namespace MivaFen.Rendering.Imaging
{
    public class PdfSierraTwoRowDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfSierraTwoRowDitheringFilter()
            : base(new int[][] {
                new int[]{ 4, 3 }, 
                new int[]{ 1, 2, 3, 2, 1 }
            })
        {
        }
    }
}
