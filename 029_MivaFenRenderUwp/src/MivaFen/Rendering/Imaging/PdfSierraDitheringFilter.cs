namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Sierra dithering filter.
    /// </summary>
    public class PdfSierraDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSierraDitheringFilter"/> class.
        /// </summary>
        public PdfSierraDitheringFilter()
            : base(new int[][] { new int[] { 5, 3 }, 
                             new int[] { 2, 4, 5, 4, 2 },
                             new int[] { 2, 3, 2 } })
        { }
    }
}
