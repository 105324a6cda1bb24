using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents UPC-A barcode.
	/// </summary>
	public class PdfUpcaBarcode : PdfEanBarcode
	{
		/// <summary>
		/// Create an new instance of class <see cref="PdfUpcaBarcode"/>.
		/// </summary>
		public PdfUpcaBarcode()
		{

		}

		/// <summary>
		/// Create an new instance of class <see cref="PdfUpcaBarcode"/>.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfUpcaBarcode(string data) : base(data)
		{

		}

		protected override void Initialize()
		{
			base.Initialize();

			separateCheckDigit = true;
			splitData = true;
			// Eleven digits are entered; the twelfth is the computed check digit.
			requiredLength = new int[] { 12 - 1 };

			// Encodes six digits per half but shows five, since the outer digits are printed apart
			// from the groups.
			groupEncodeCount = 6;
			groupDisplayCount = 5;
		}

		protected override string GetBarcodeText()
		{
			char[] suplementalData = null;
			string suplement = "";

			// The text holds the check digit only when checksums are enabled.
			if (enableCheckSum)
			{
				suplementalData = GetCheckSumSymbols();
				suplement += suplementalData[0];
			}

			return data + suplement;
		}

		protected override string GetBarcodeSymbols()
		{
			string start = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			string stop = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);


			// The encoded symbols are built from the displayed text, so the check digit is encoded
			// together with the data.
			string dataToEncode = GetBarcodeText();


			string barcodeString = start + GetDataToEncode(FileCollection.DetachQueue(30229) + dataToEncode) + stop;

			return barcodeString;
		}
	}
}
