namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Sierra lite dithering filter.
    /// </summary>
    public class PdfSierraLiteDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSierraLiteDitheringFilter"/> class.
        /// </summary>
        public PdfSierraLiteDitheringFilter()
            : base(new int[][] { new int[] { 2 },
                                 new int[] { 1, 1 } })
        { }
    }
}
