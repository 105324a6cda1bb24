/*
 * Error diffusion over three rows: 5, 3 to the right, five entries below, then three centred on x,
 * all over 32.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfSierraDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfSierraDitheringFilter()
            : base(new int[][] { 
			new int[] { 5, 3 }, 
			new int[] { 2, 4, 5, 4, 2 }, 
			new int[] { 2, 3, 2 } })
        {
        }
    }
}
