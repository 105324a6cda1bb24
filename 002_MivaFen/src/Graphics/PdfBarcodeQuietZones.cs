/*
 * Holds the four quiet-zone margins of a barcode, in modules that the 1D barcode scales by
 * xDimension; values are stored without checks.
 */
namespace MivaFen.Graphics
{
	public class PdfBarcodeQuietZones
	{
		public PdfBarcodeQuietZones() { }

		private double left;

		public double Left
		{
			get
			{
				return left;
			}
			set
			{
				left = value;
			}
		}

		protected double right;

		public double Right
		{
			get
			{
				return right;
			}
			set
			{
				right = value;
			}
		}

		protected double top;

		public double Top
		{
			get
			{
				return top;
			}
			set
			{
				top = value;
			}
		}

		protected double bottom;

		public double Bottom
		{
			get
			{
				return bottom;
			}
			set
			{
				bottom = value;
			}
		}
	}
}
