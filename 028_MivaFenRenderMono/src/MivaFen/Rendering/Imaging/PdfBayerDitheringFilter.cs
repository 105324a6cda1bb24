using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Provides implementation of Bayer ordered dithering filter.
    /// </summary>
    public class PdfBayerDitheringFilter : PdfOrderedDitheringFilter
    {
        /// <summary>
        /// Creates new instance of PdfBayerDitheringFilter class.
        /// </summary>
        public PdfBayerDitheringFilter()
            : base(new byte[,]{ {  0,192, 48,240}, 
                                {128, 64,176,112},
                                { 32,224, 16,208},
                                {160, 96,144, 80}})
        {
        }
    }
}
