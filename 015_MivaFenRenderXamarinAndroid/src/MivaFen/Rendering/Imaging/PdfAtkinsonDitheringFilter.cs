namespace MivaFen.Rendering.Imaging
{
    /// <summary>Represents an Atkinson dithering filter.</summary>
    public class PdfAtkinsonDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>Initializes a new instance of the <see cref="PdfAtkinsonDitheringFilter"/> class.</summary>
        public PdfAtkinsonDitheringFilter() : base(new int[][] { new int[] { 1, 1 }, new int[] { 1, 1, 1 }, new int[] { 1 } })
        {

        }
    }
}
