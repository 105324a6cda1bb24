/*
 * Passes error diffusion weights over three rows, with the last row three wide around x; all
 * weights sum to 32.
 */
namespace MivaFen.Rendering.Imaging
{
    public class PdfSierraDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfSierraDitheringFilter()
            : base(new int[][] {
                new int[]{ 5, 3 },
                new int[]{ 2, 4, 5, 4, 2 },
                new int[]{ 2, 3, 2 }
            })
        {
        }
    }
}
