using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents barcode Singapore Post Barcode.
    /// </summary>
    public class PdfSingaporePostBarcode : PdfRm4sccBarcode
    {
        /// <summary>
        /// Initializes new instance of <see cref="PdfSingaporePostBarcode"/> class.
        /// </summary>
        public PdfSingaporePostBarcode()
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfSingaporePostBarcode"/> class.
        /// </summary>
        /// <param name="data">Data to encode.</param>
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
        public PdfSingaporePostBarcode(string data)
            : base(data)
        {
        }
    }
}
