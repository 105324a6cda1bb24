namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Stucki dithering filter.
    /// </summary>
    public class PdfStuckiDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStuckiDitheringFilter"/> class.
        /// </summary>
        public PdfStuckiDitheringFilter()
            : base(new int[][] { new int[] { 8, 4 },
                                 new int[] { 2, 4, 8, 4, 2 },
                                 new int[] { 1, 2, 4, 2, 1 } })
        { }
    }
}
