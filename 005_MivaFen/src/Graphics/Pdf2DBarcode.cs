namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the base class for two-dimensional barcode appearances.
	/// </summary>
	public abstract class Pdf2DBarcode : PdfBarcode
	{
		/// <summary>
		/// Represents the binary data.
		/// </summary>
		protected byte[] binaryData;

		/// <summary>
		/// Initializes a new instance of the Pdf2DBarcode object.
		/// </summary>
		public Pdf2DBarcode ()
		{

			data = null;
			// A default 2D barcode uses a narrow module of 0.864 and a height of 0.125 in at 72
			// points per inch, which is 9 points.
			xDimension = 0.864f;
			yDimension = 0.125 * 72.0; // h=9pt
		}

		/// <summary>
		/// Gets or sets the binary data.
		/// </summary>
		public byte[] BinaryData {

			get { return binaryData; }
			set { binaryData = value; }
		}

		/// <summary>
		/// Gets the effective data.
		/// </summary>
		protected byte[] GetData ()
		{

			// Binary data takes precedence over the text data when both are set; null comes back
			// when neither is set.
			if (binaryData != null) {
				return binaryData;
			}

			if (data != null) {
				return MivaFen.Xamarin.iOS.ImageInfo.ReduceOutline.ChangeResource (data);
			}

			return null;
		}

		/// <summary>
		/// Validates the specified data.
		/// </summary>
		protected internal override bool ValidateData (string rawData)
		{

			// Accepts any input, since 2D barcodes here apply no character checks.
			return true;
		}
	}
}
