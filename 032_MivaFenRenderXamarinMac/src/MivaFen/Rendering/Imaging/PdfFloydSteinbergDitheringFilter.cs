/*
 * Error diffusion sharing 7 to the right and 3, 5, 1 under x − 1..x + 1, all over 16.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfFloydSteinbergDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfFloydSteinbergDitheringFilter()
            : base(new int[][] { new int[] { 7 }, new int[] { 3, 5, 1 } })
        {
        }
    }
}
