namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents 2D barcode.
	/// </summary>
	public abstract class Pdf2DBarcode : PdfBarcode
	{
		protected byte[] binaryData;

		/// <summary>
		/// Initializes a new instance of the Pdf2DBarcode class.
		/// </summary>
		public Pdf2DBarcode()
		{
			data = null;

			xDimension = 0.8640000224113464;

			yDimension = 9;
		}

		/// <summary>
		/// Gets or sets the binary data to be encoded in barcode.
		/// </summary>
		public byte[] BinaryData
		{
			get { return binaryData; }
			set { binaryData = value; }
		}

		/// <summary>
		/// Binary data takes precedence over the text data; the text is converted only when no
		/// binary data is set, and null results when neither is present.
		/// </summary>
		protected byte[] GetData()
		{
			if (binaryData != null)
			{
				return binaryData;
			}
            if (data != null)
			{
                return MivaFen.Uwp.StreamTree.CloneProcess.UncheckAssembly(data);
            }
			return null;
		}

		/// <summary>
		/// Any text is accepted here, since 2D barcodes can carry arbitrary content.
		/// </summary>
		protected internal override bool ValidateData(string rawData)
		{
			return true;
		}
	}
}
