namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Sierra two-row dithering filter.
    /// </summary>
    public class PdfSierraTwoRowDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSierraTwoRowDitheringFilter"/> class.
        /// </summary>
        public PdfSierraTwoRowDitheringFilter()
            : base(new int[][] { new int[] { 4, 3 },
                                 new int[] { 1, 2, 3, 2, 1 } })
        { }
    }
}
