using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Provides implementation of Atkinson error diffusion dithering filter.
    /// </summary>
    /// <remarks>
    /// Atkinson dithering filter produces high contrast images because not all error is propagated.
    /// </remarks>
    public class PdfAtkinsonDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Creates new instance of PdfAtkinsonDitheringFilter class.
        /// </summary>
        public PdfAtkinsonDitheringFilter()
            : base(new int[][]{ new int[] { 1, 1 }, 
                                new int[] { 1, 1, 1 },
                                new int[] { 1 } })
        {
        }
    }
}
