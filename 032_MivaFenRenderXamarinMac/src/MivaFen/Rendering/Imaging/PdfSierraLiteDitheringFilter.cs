/*
 * Error diffusion sharing 2 to the right and 1 each under x − 1 and x, all over 4.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfSierraLiteDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfSierraLiteDitheringFilter()
            : base(new int[][] { new int[] { 2 }, new int[] { 1, 1 } })
        {
        }
    }
}
