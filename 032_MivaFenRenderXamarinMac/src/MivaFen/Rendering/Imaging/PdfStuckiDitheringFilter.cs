/*
 * Error diffusion sharing 8, 4 to the right and two rows of five below centred on x, all over 42.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfStuckiDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfStuckiDitheringFilter()
            : base(new int[][] { 
			new int[] { 8, 4 },
			new int[] { 2, 4, 8, 4, 2 },
			new int[] { 1, 2, 4, 2, 1 } })
        {
        }
    }
}
