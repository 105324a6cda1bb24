/*
 * Supplies the error diffusion base with one weight right of the pixel and three below, summing to
 * 16.
 */
namespace MivaFen.Rendering.Imaging
{
    public class PdfFloydSteinbergDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        public PdfFloydSteinbergDitheringFilter()
            : base(new int[][] { 
                new int[]{ 7 }, 
                new int[]{ 3, 5, 1 }, 
            })
        {
        }
    }
}
