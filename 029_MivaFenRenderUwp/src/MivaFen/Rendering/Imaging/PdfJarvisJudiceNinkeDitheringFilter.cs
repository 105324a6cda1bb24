namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Jarvis, Judice and Ninke dithering filter.
    /// </summary>
    public class PdfJarvisJudiceNinkeDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfJarvisJudiceNinkeDitheringFilter"/> class.
        /// </summary>
        public PdfJarvisJudiceNinkeDitheringFilter()
            : base(new int[][] { new int[] { 7, 5 },
                                 new int[] { 3, 5, 7, 5, 3 },
                                 new int[] { 1, 3, 5, 3, 1 } })
        { }
    }
}
