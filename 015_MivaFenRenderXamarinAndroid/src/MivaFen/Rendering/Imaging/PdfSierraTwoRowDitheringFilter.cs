namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents 3x5 Sierra two-row dithering filter.
    /// </summary>
    public class PdfSierraTwoRowDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfSierraTwoRowDitheringFilter"/> class.
        /// </summary>
        /// <remarks>
        /// PdfSierraTwoRowDitheringFilter uses following error diffusion filter kernel.
        ///   | 0 0 X 4 3 |
        ///   | 1 2 3 2 1 |
        /// </remarks>
        public PdfSierraTwoRowDitheringFilter()
            : base(new int[][]
                       {
                           new int[] {4, 3},
                           new int[] {1, 2, 3, 2, 1}
                       })
        {
        }
    }
}
