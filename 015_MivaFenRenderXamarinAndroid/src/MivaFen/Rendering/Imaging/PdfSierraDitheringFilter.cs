namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents 3x5 Sierra dithering filter.
    /// </summary>
    public class PdfSierraDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfSierraDitheringFilter"/> class.
        /// </summary>
        /// <remarks>
        /// PdfSierraDitheringFilter uses following error diffusion filter kernel.
        ///   | 0 0 X 5 3 |
        ///   | 2 4 5 4 2 |
        ///   | 0 2 3 2 0 |
        /// </remarks>
        public PdfSierraDitheringFilter()
            : base(new int[][]
                       {
                           new int[] {5, 3},
                           new int[] {2, 4, 5, 4, 2},
                           new int[] {2, 3, 2},
                       })
        {
        }
    }
}
