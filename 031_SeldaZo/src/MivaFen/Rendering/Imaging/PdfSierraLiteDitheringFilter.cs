/*
 * Hands the base error-diffusion filter a two-row weight matrix: 2 in the first row, then 1 and 1.
 */
namespace MivaFen.Rendering.Imaging
{
    public class PdfSierraLiteDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfSierraLiteDitheringFilter()
            : base(new int[][]
                {
                  new int[] { 2 },
                  new int[] { 1, 1 }
                })
        {
        }
    }
}
