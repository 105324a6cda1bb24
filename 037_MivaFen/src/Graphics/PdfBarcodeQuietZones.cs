namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents barcode quiet zones. Quiet zones represent a margin area around the barcode border.
    /// </summary>
    public class PdfBarcodeQuietZones
    {
        /// <summary>
        /// The defaults are set by the barcode that owns these zones, not here; a new instance
        /// starts at zero.
        /// </summary>
        private double left;

        protected double right;

        protected double top;

        protected double bottom;

        /// <summary>
        /// Gets or sets the left quiet zone value in points. The default value is 3.
        /// </summary>
        public double Left
        {
            // Values are multiplied by the barcode X dimension during layout, so they act as
            // module counts rather than points.
            get { return left; }
            set { left = value; }
        }

        /// <summary>
        /// Gets or sets the right quiet zone value in points. The default value is 3.
        /// </summary>
        public double Right
        {
            get { return right; }
            set { right = value; }
        }

        /// <summary>
        /// Gets or sets the top quiet zone value in points. The default value is 3.
        /// </summary>
        public double Top
        {
            get { return top; }
            set { top = value; }
        }

        /// <summary>
        /// Gets or sets the bottom quiet zone value in points. The default value is 3.
        /// </summary>
        public double Bottom
        {
            get { return bottom; }
            set { bottom = value; }
        }
    }
}
