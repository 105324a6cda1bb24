namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Floyd–Steinberg dithering filter.
    /// </summary>
    public class PdfFloydSteinbergDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFloydSteinbergDitheringFilter"/> class.
        /// </summary>
        public PdfFloydSteinbergDitheringFilter()
            : base(new int[][] { new int[] { 7 },
                                 new int[] { 3, 5, 1 } })
        { }
    }
}
