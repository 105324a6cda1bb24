/*
 * Stores four side values with plain getters and setters and no range checks; all start at zero.
 */
namespace MivaFen.Graphics
{
	public class PdfBarcodeQuietZones
	{
        private double left;
        protected double right;
        protected double top;
        protected double bottom;

        public PdfBarcodeQuietZones() { }

        public double Left
        {
            get { return left; }
            set { left = value; }
        }

        public double Right
        {
            get { return right; }
            set { right = value; }
        }

        public double Top
        {
            get { return top; }
            set { top = value; }
        }

        public double Bottom
        {
            get { return bottom; }
            set { bottom = value; }
        }
    }
}
