namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents 5x3 Stucki dithering filter.
    /// </summary>
    public class PdfStuckiDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfStuckiDitheringFilter"/> class.
        /// </summary>
        /// <remarks>
        /// PdfStuckiDitheringFilter uses following error diffusion filter kernel.
        ///   | 0 0 X 8 4 |
        ///   | 2 4 8 4 2 |
        ///   | 1 2 4 2 1 |
        /// </remarks>
        public PdfStuckiDitheringFilter()
            : base(new int[][]
                       {
                           new int[] {8, 4},
                           new int[] {2, 4, 8, 4, 2},
                           new int[] {1, 2, 4, 2, 1}
                       })
        {
        }
    }
}
