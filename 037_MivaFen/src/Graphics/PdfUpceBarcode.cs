/*
 * Encodes UPC-E symbols from seven digits whose first digit must be 0 or 1. The check digit is not
 * computed from those seven digits: it comes from the 11-digit form that UncheckProcess builds.
 * The check digit and the leading digit together pick a row of generatorLength. That row's six
 * entries are added to the six digits after the first to form the symbol codes. Initialize must
 * run before GetDataToEncode, because it creates that table.
 */
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents UPC-E barcode.
	/// </summary>
	public class PdfUpceBarcode : PdfEanBarcode
	{
		/// <summary>
		/// Holds 20 rows of six entries. Rows 0–9 are used when data starts with '0', and rows
		/// 10–19 when it starts with '1'.
		/// </summary>
		private byte[][] generatorLength;

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the PdfUpceBarcode class.
		/// </summary>
		public PdfUpceBarcode() { }


		/// <summary>
		/// Initializes a new instance of the PdfUpceBarcode class with specific data.
		/// </summary>
		/// <param name="data"></param>
		public PdfUpceBarcode(string data) : base(data) { }

		#endregion


		#region Overrides

		/// <summary>
		/// Initialize default properties values.
		/// <para>Called by Ctor after container map setup. Derived classes should be not abuse of execution time in this method.</para>
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			separateCheckDigit = true;
			splitData = false;
			requiredLength = new int[] { 7 };

			generatorLength = new byte[][] {
															new byte[] {16, 16, 16, 0, 0, 0 },
															new byte[] {16, 16, 0, 16, 0, 0 },
															new byte[] {16, 16, 0, 0, 16, 0 },
															new byte[] {16, 16, 0, 0, 0, 16 },
															new byte[] {16, 0, 16, 16, 0, 0 },
															new byte[] {16, 0, 0, 16, 16, 0 },
															new byte[] {16, 0, 0, 0, 16, 16 },
															new byte[] {16, 0, 16, 0, 16, 0 },
															new byte[] {16, 0, 16, 0, 0, 16 },
															new byte[] {16, 0, 0, 16, 0, 16 },
															new byte[] {0, 0, 0, 16, 16, 16 },
															new byte[] {0, 0, 16, 0, 16, 16 },
															new byte[] {0, 0, 16, 16, 0, 16 },
															new byte[] {0, 0, 16, 16, 16, 0 },
															new byte[] {0, 16, 0, 0, 16, 16 },
															new byte[] {0, 16, 16, 0, 0, 16 },
															new byte[] {0, 16, 16, 16, 0, 0 },
															new byte[] {0, 16, 0, 16, 0, 16 },
															new byte[] {0, 16, 0, 16, 16, 0 },
															new byte[] {0, 16, 16, 0, 16, 0 },
														};

			containerMap['ÿ'] = new VectorHelper('ÿ', 0, new byte[] { 0, 1, 1, 1, 1, 1, 1 });
		}

		protected override string GetBarcodeText()
		{
			// The check digit is appended to the original seven digits, not to the expanded form
			// it was computed from.
			string checkSumData = UncheckProcess(data);

			string checkSum = new string(GetCheckSumSymbols(checkSumData));
			string barcodeText = data + checkSum;

			return barcodeText;
		}

		protected override string GetBarcodeSymbols()
		{
			string showStartSymbol = startSymbol != '\0' && showStartStopCharacters ? new string(startSymbol, 1) : "";
			string showEndSymbol = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol, 1) : "";

			// Drops the leading digit so that six digits remain, one for each column of a
			// generatorLength row.
			string encodedData = GetDataToEncode(data.Substring(1));
			
			return showStartSymbol + encodedData + showEndSymbol;
		}

		protected override string GetDataToEncode(string originalData)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			string checkSumData = UncheckProcess(data);
			int checkSumDigit = GetCheckSumSymbols(checkSumData)[0] - '0';
			// For example, a check digit of 4 selects row 4 for data "0…" and row 14 for data
			// "1…".
			checkSumDigit = data[0] == '0' ? checkSumDigit : checkSumDigit + 10;

			byte[] codingTypeWidth = generatorLength[checkSumDigit];

			for (int i = 0; i < originalData.Length; i++)
			{
				int cdata = originalData[i] - '0';

				// Adds the row entry to the digit's value. For example, digit 5 with entry 16
				// gives character code 21, and with entry 0 it stays 5.
				sb.Append((char)(cdata + codingTypeWidth[i]));
			}

			return sb.ToString();
		}

		//Transform 'handlerHeader' to another UPCA
		private string UncheckProcess(string handlerHeader)
		{
			string data = "";

			// The case is chosen by the digit at index 6, so the input needs at least seven
			// characters. For example, "0123450" gives "12" + "0" + "0000" + "345", and the method
			// returns "01200000345". Every branch builds 10 digits, which with the leading digit
			// makes 11.
			if (handlerHeader[6] =='0' || handlerHeader[6] == '1' || handlerHeader[6] == '2')
			{
				data = handlerHeader.Substring(1, 2) + handlerHeader.Substring(6, 1) + "0000" + handlerHeader.Substring(3, 3);
			}

			if (handlerHeader[6] == '3')
			{
				// For example, "0123453" gives "123" + "00000" + "45", so the method returns
				// "01230000045".
				data = handlerHeader.Substring(1, 3) + "00000" + handlerHeader.Substring(4, 2);
			}

			if (handlerHeader[6] == '4')
			{
				data = handlerHeader.Substring(1, 4) + "00000" + handlerHeader.Substring(5, 1);
			}

			if (handlerHeader[6] == '5' || handlerHeader[6] == '6' || handlerHeader[6] == '7' || handlerHeader[6] == '8' || handlerHeader[6] == '9')
			{
				data = handlerHeader.Substring(1, 5) + "0000" + handlerHeader.Substring(6, 1);
			}

			string output = handlerHeader.Substring(0, 1) + data;

			return output;
		}

		internal protected override bool ValidateData(string rawData)
		{
			// The base rules are checked first, and the leading-digit rule only runs when they
			// pass.
			bool valid = base.ValidateData(rawData);

			//Add this rule
			if (valid)
			{
				if (rawData[0] != '0' && rawData[0] != '1')
				{
					valid = false;
				}
			}

			return valid;
		}
		#endregion
	}
}
