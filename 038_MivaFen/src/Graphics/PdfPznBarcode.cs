/*
 * Narrows Code 39 to six digits and adds a modulo 11 check symbol looked up by value. It also
 * inserts a hyphen after the first encoded symbol and displays PZN, the data and the check symbol.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate PZN barcode.
	/// </summary>
	public class PdfPznBarcode : PdfCode39Barcode
	{
		public PdfPznBarcode ()
		{
		}

		/// <summary>
		/// Does not chain to base(data); the Data property is assigned after default base
		/// construction.
		/// </summary>
		public PdfPznBarcode (string data)
		{
			Data = data;
		}

		protected override void Initialize()
		{
			base.Initialize();
			allowedSymbols = "0123456789";
			requiredLength = new int[] {6};
			showCheckSum = true;
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			// Weights start at 2 for the first encoded symbol and rise by one, applied to each
			// cache entry's ChangeNode. A remainder of 10 yields null, as does a value that
			// GetSymbolByValue maps to '\0'.
			int checkSumSum = 0;
			int weight = 2;
			string dataToEncode = GetDataToEncode(data);
			for (int i = 0; i < dataToEncode.Length; i++)
			{
				GroupStream charInfo = (GroupStream)windowCache[dataToEncode[i]];
				checkSumSum = checkSumSum + (charInfo.ChangeNode) * weight;
				weight++;
			}
			checkSumSum = checkSumSum % 11;
			if (checkSumSum != 10)
			{
				char checkSumValue = GetSymbolByValue(checkSumSum);
				if (checkSumValue != 0)
				{
					return new char[] {checkSumValue};
				}
			}
			return null;
		}

		protected override string GetBarcodeSymbols()
		{
			return base.GetBarcodeSymbols().Insert(1, "-");
		}

		protected override string GetBarcodeText()
		{
			char checkSumSymbol = '\0';
			if (showCheckSum == true)
			{
				char[] checkSumSymbols = GetCheckSumSymbols();
				if (checkSumSymbols != null)
				{
					checkSumSymbol = checkSumSymbols[0];
				}
			}
			string barcodeText = "PZN " + data;
			if (checkSumSymbol != 0)
			{
				barcodeText += checkSumSymbol;
			}
			return barcodeText;
		}
	}
}
