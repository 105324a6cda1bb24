using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode in Singapore Post 4-state format.
    /// </summary>
    public class PdfSingaporePostBarcode : PdfRm4sccBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfSingaporePostBarcode class.
        /// </summary>
        public PdfSingaporePostBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfSingaporePostBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfSingaporePostBarcode(string data) : base(data)
        {
        }
    }
}
