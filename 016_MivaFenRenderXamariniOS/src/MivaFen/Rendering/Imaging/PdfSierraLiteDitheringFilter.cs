/*
 * Passes a two-row weight table, {2} then {1, 1}, to the error-diffusion dithering base class.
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
