namespace MivaFen.Graphics
{
    using MivaFen.Core;

    /// <summary>
    /// Represents quiet zone space around an Barcode.
    /// </summary>
    public class PdfBarcodeQuietZones
    {
        /// <summary>
        /// These are plain fields with no validation, so zero or negative offsets are stored as
        /// given. A new instance has 0 on every side; PdfBarcode sets all four to 3.
        /// </summary>
        private double left;
        protected double right;
        protected double top;
        protected double bottom;

        /// <summary>
        /// Initializes a new instance of the PdfBarcodeQuietZones class.
        /// </summary>
        public PdfBarcodeQuietZones()
        {
        }

        /// <summary>
        /// Gets or sets left offset.
        /// </summary>
        public double Left
        {
            get
            {
                return this.left;
            }

            set
            {
                this.left = value;
            }
        }

        /// <summary>
        /// Gets or sets right offset.
        /// </summary>
        public double Right
        {
            get
            {
                return this.right;
            }

            set
            {
                this.right = value;
            }
        }

        /// <summary>
        /// Gets or sets top offset.
        /// </summary>
        public double Top
        {
            get
            {
                return this.top;
            }

            set
            {
                this.top = value;
            }
        }

        /// <summary>
        /// Gets or sets bottom offset.
        /// </summary>
        public double Bottom
        {
            get
            {
                return this.bottom;
            }

            set
            {
                this.bottom = value;
            }
        }
    }
}
