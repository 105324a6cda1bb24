using System;
using System.Text;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the QR barcode object.
	/// </summary>
	public class PdfQrBarcode : Pdf2DBarcode
	{				
		/// <summary>
		/// The QR barcode processor.
		/// </summary>
		private CommandHelper encoder;

		/// <summary>
		/// The encoded QR code.
		/// </summary>
		private StoreType qrCode;

		/// <summary>
		/// The error correction level to use when encoding.
		/// </summary>
		private PdfQrBarcodeErrorCorrectionLevel errorCorrectionLevel;

		/// <summary>
		/// The dataset encoding to use when encoding.
		/// </summary>
		private PdfQrBarcodeCharacterSet characterSet;
		
		/// <summary>
		/// Initializes a new instance of the PdfQrBarcode class.
		/// </summary>
		public PdfQrBarcode()
			: base()
		{
			//QR code default values.

			errorCorrectionLevel = PdfQrBarcodeErrorCorrectionLevel.L;
			// Four modules of quiet zone on each side is the minimum the QR standard asks for.
			characterSet = PdfQrBarcodeCharacterSet.ISO88591;
			this.data = ClientSettings.CloneDirectory(18831);
			encoder = new CommandHelper();
			QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 4;

		}

		/// <summary>
		/// Gets or sets the error correction level to use when encoding.
		/// </summary>
		public PdfQrBarcodeErrorCorrectionLevel ErrorCorrectionLevel
		{
			get
			{
				return errorCorrectionLevel;
			}

			set
			{
				errorCorrectionLevel = value;
			}
		}


		/// <summary>
		/// Gets or sets the dataset encoding to use when encoding.
		/// </summary>
		public PdfQrBarcodeCharacterSet CharacterSet
		{
			get
			{
				return characterSet;
			}

			set
			{
				characterSet = value;
			}
		}

		/// <summary>
		/// Gets the actual height of an object in the point coordinate system of the current barcode.
		/// </summary>
		/// <returns>The actual height of an object in the point coordinate system of the current barcode.</returns>
		protected override double GetActualHeight()
		{
			// Every size query encodes again; binaryData, when set, wins over Data and the
			// character set.
			if (binaryData != null)
			{
				// Quiet zone sizes are cast to int, dropping any fraction before encoding.
				qrCode = encoder.CloneDirectory(binaryData, errorCorrectionLevel, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
			}
			else
			{
				if (characterSet == PdfQrBarcodeCharacterSet.UTF8)
				{
					// UTF-8 text goes through the byte overload, so no character set is passed to
					// the encoder.
					byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(this.Data);
	
					// The UTF-8 preamble (EF BB BF) is placed in front, so the encoded bytes begin
					// with a byte order mark.
					byte[] binaryData_ECI = System.Text.Encoding.UTF8.GetPreamble();
					
					byte[] binaryData_ = new byte[binaryData_ECI.Length + dataBytes.Length];													

					Array.Copy(binaryData_ECI, binaryData_, binaryData_ECI.Length);					
					Array.Copy(dataBytes, 0, binaryData_, binaryData_ECI.Length, dataBytes.Length);												

					qrCode = encoder.CloneDirectory(binaryData_, errorCorrectionLevel, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
				}
				else
				{
					// Other character sets pass the string and the set to the encoder unchanged.
					qrCode = encoder.CloneDirectory(this.Data, errorCorrectionLevel, characterSet, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
				}
			}			

			// Height is the row count times the module size: 29 rows at xDimension 2 give 58
			// points.
			return xDimension * qrCode.DeployDatabase();
		}

		/// <summary>
		/// Gets the actual width of an object in the point coordinate system of the current barcode.
		/// </summary>
		/// <returns>The actual width of an object in the point coordinate system of the current barcode.</returns>
		protected override double GetActualWidth()
		{
			if (binaryData != null)
			{
				qrCode = encoder.CloneDirectory(binaryData, errorCorrectionLevel, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
			}
			else
			{
				if (characterSet == PdfQrBarcodeCharacterSet.UTF8)
				{
					byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(this.Data);

                    byte[] binaryData_ECI = System.Text.Encoding.UTF8.GetPreamble();
					
					byte[] binaryData_ = new byte[binaryData_ECI.Length + dataBytes.Length];													

					Array.Copy(binaryData_ECI, binaryData_, binaryData_ECI.Length);					
					Array.Copy(dataBytes, 0, binaryData_, binaryData_ECI.Length, dataBytes.Length);												

					qrCode = encoder.CloneDirectory(binaryData_, errorCorrectionLevel, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
				}
				else
				{
					qrCode = encoder.CloneDirectory(this.Data, errorCorrectionLevel, characterSet, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
				}
			}			

			// Width uses the column count from AddOutline, while height uses DeployDatabase.
			return xDimension * qrCode.AddOutline();
		}

		/// <summary>
		/// Draws the barcode.
		/// </summary>
		protected internal override void Render()
		{
			//get the module matrix.
			if (binaryData != null)
			{
				// Encoding again here means drawing reflects the current Data and settings, not
				// whatever an earlier size call left in qrCode.
				qrCode = encoder.CloneDirectory(binaryData, errorCorrectionLevel, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
			}
			else
			{
				if (characterSet == PdfQrBarcodeCharacterSet.UTF8)
				{
					byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(this.Data);
	
					byte[] binaryData_ECI = System.Text.Encoding.UTF8.GetPreamble();
					
					byte[] binaryData_ = new byte[binaryData_ECI.Length + dataBytes.Length];													

					Array.Copy(binaryData_ECI, binaryData_, binaryData_ECI.Length);					
					Array.Copy(dataBytes, 0, binaryData_, binaryData_ECI.Length, dataBytes.Length);												

					qrCode = encoder.CloneDirectory(binaryData_, errorCorrectionLevel, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
				}
				else
				{
					qrCode = encoder.CloneDirectory(this.Data, errorCorrectionLevel, characterSet, (int)this.QuietZones.Left, (int)this.QuietZones.Right, (int)this.QuietZones.Top, (int)this.QuietZones.Bottom);
				}
			}

			SByte[][] modules = qrCode.DisconnectFile();			

			// The background is filled first so the modules painted afterwards lie on top of it.
			if (this.backgroundColor != null)
			{
				cancelInitialized.DeployDatabase(this.left, this.idDisposed, this.qrCode.AddOutline() * this.xDimension, this.qrCode.DeployDatabase() * this.xDimension, this.backgroundColor);
			}

			//paint 2d code modules.
			if (this.barColor != null)
			{
				// Without a bar color only the background is drawn.
				PdfContentStream contentStream = new PdfContentStream(this.cancelInitialized.CloneDirectory);

				contentStream.SetFillColorSpace(this.barColor.ColorSpace);

				contentStream.SetFillColor(this.barColor.ListBuilder);

				// Each row's own length bounds the inner loop, so rows need not share one length.
				for (int rowIndex = 0; rowIndex < modules.Length; rowIndex++)
				{
					for (int columnIndex = 0; columnIndex < modules[rowIndex].Length; columnIndex++)
					{
						// Only modules equal to 0 get a rectangle in the bar color; modules equal
						// to 1 leave the background showing.
						if (modules[rowIndex][columnIndex] == 0)
						{
							contentStream.Rectangle(this.left + (columnIndex * this.xDimension), this.idDisposed + (rowIndex * this.xDimension), this.xDimension, this.xDimension);
						}
					}
				}

				// All rectangles form one path filled once; they share one winding direction, so
				// touching squares don't cancel under the nonzero rule.
				contentStream.FillPath(PdfFillMode.NonZeroWinding);
			}
		}
	}
}
