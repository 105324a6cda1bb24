/*
 * Base for two-dimensional barcodes that accepts raw bytes or text; GetData returns the bytes when
 * set, otherwise converts the text, so derived encoders read one input.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Graphics
{
	public abstract class Pdf2DBarcode : PdfBarcode
	{
		protected byte[] binaryData;

		public Pdf2DBarcode()
		{
			data = null;
			xDimension = 0.8640000224113464;
			yDimension = 9;
		}

		public byte[] BinaryData
		{
			get
			{
				return binaryData;
			}

			set
			{
				binaryData = value;
			}
		}

		protected byte[] GetData()
		{
			// Raw bytes take priority: when both are set, the text is ignored; null means neither
			// was supplied.
			if (binaryData != null)
			{
				return binaryData;
			}

			if (data != null)
			{
				return Xamarin.Mac.MenuResolver.CheckDatabase.AllocateReference(data);
			}

			return null;
		}

		protected internal override bool ValidateData(string rawData)
		{
			return true;
		}
	}
}
