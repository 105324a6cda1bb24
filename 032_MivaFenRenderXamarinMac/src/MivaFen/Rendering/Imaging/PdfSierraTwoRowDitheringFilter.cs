/*
 * Error diffusion sharing 4, 3 to the right and 1, 2, 3, 2, 1 under x − 2..x + 2, all over 16.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfSierraTwoRowDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfSierraTwoRowDitheringFilter()
            : base(new int[][] { new int[] { 4, 3 }, new int[] { 1, 2, 3, 2, 1 } })
        {
        }

    }
}
