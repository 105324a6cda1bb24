namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents 2x3 Floyd-Steinberg dithering filter.
    /// </summary>
    public class PdfFloydSteinbergDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfFloydSteinbergDitheringFilter"/> class.
        /// </summary>
        /// <remarks>
        /// PdfFloydSteinbergDitheringFilter uses following error diffusion filter kernel.
        ///   | 0 X 7 |
        ///   | 3 5 1 |
        /// </remarks>
        public PdfFloydSteinbergDitheringFilter()
            : base(new int[][]
                       {
                           new int[] {0x7},
                           new int[] {0x3, 0x5, 0x1}
                       })
        {
        }
    }
}
