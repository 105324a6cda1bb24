using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Provides implementation of Burkes error diffusion dithering filter.
    /// </summary>
    public class PdfBurkesDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Creates new instance of PdfBurkesDitheringFilter class.
        /// </summary>
        public PdfBurkesDitheringFilter()
            : base(new int[][]{ new int[] { 8, 4 }, 
                                new int[] { 2, 4, 8, 4, 2 } })
        {
        }
    }
}
