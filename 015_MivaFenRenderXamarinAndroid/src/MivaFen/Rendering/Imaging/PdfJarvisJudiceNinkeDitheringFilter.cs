namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents 5x3 Jarvis-Judice-Ninke dithering filter.
    /// </summary>
    public class PdfJarvisJudiceNinkeDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfJarvisJudiceNinkeDitheringFilter"/> class.
        /// </summary>
        /// <remarks>
        /// PdfJarvisJudiceNinkeDitheringFilter uses following error diffusion filter kernel.
        ///   | 0 0 X 7 5 |
        ///   | 3 5 7 5 3 |
        ///   | 1 3 5 3 1 |
        /// </remarks>
        public PdfJarvisJudiceNinkeDitheringFilter()
            : base(new int[][]
                       {
                           new int[] {7, 5},
                           new int[] {3, 5, 7, 5, 3},
                           new int[] {1, 3, 5, 3, 1}
                       })
        {
        }
    }
}
