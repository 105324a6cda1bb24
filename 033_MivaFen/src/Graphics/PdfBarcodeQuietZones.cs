namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents quiet zones.
	/// </summary>
	public class PdfBarcodeQuietZones
	{
		/// <summary>
		/// Zones are plain doubles with no range checks; the PdfBarcode constructor sets all four
		/// to 3.
		/// </summary>
		private double _left;
		private double _right;
		private double _top;
		private double _bottom;

		/// <summary>
		/// Initializes a new instance of PdfBarcodeQuietZones class.
		/// </summary>
		public PdfBarcodeQuietZones()
		{
		}

		/// <summary>
		/// Gets or sets left quiet zone.
		/// </summary>
		public double Left
		{
			get
			{
				return _left;
			}

			set
			{
				_left = value;
			}
		}

		/// <summary>
		/// Gets or sets right quiet zone.
		/// </summary>
		public double Right
		{
			get
			{
				return _right;
			}

			set
			{
				_right = value;
			}
		}

		/// <summary>
		/// Gets or sets top quiet zone.
		/// </summary>
		public double Top
		{
			get
			{
				return _top;
			}

			set
			{
				_top = value;
			}
		}

		/// <summary>
		/// Gets or sets bottom quiet zone.
		/// </summary>
		public double Bottom
		{
			get
			{
				return _bottom;
			}

			set
			{
				_bottom = value;
			}
		}
	}
}
