namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents 2x2 Sierra-Lite dithering filter.
    /// </summary>
    public class PdfSierraLiteDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfSierraLiteDitheringFilter"/> class.
        /// </summary>
        /// <remarks>
        /// PdfSierraLiteDitheringFilter uses following error diffusion filter kernel.
        ///   | 0 0 X 2 |
        ///   | 0 1 1 0 |
        /// </remarks>
        public PdfSierraLiteDitheringFilter()
            : base(new int[][]
                       {
                           new int[] {2},
                           new int[] {1, 1}
                       })
        {
        }
    }
}
