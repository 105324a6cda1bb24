using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Singapore Postal Barcode.
    /// </summary>
    public class PdfSingaporePostBarcode : PdfRm4sccBarcode
    {
        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfSingaporePostBarcode()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfSingaporePostBarcode(string data) : base(data)
        {
        }
        #endregion
    }
}
