using MivaFen.Core.Exceptions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the base PDF barcode related exception type.
    /// </summary>
    public class PdfBarcodeException : PdfException
    {
        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfBarcodeException(string message) : base(message)
        {
        }
        #endregion
    }
}
