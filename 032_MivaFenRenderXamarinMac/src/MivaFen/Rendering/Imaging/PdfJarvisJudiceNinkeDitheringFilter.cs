/*
 * Error diffusion sharing 7, 5 to the right and two rows of five below, centred on x, all over 48.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfJarvisJudiceNinkeDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfJarvisJudiceNinkeDitheringFilter()
            : base(new int[][] { 
			new int[] { 7, 5 },
			new int[] { 3, 5, 7, 5, 3 },
			new int[] { 1, 3, 5, 3, 1 } })
        {
        }
    }
}
