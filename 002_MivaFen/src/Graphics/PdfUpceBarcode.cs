/*
 * Encodes a 7-digit UPC-E barcode: a number system digit of 0 or 1 followed by six digits. The
 * check digit comes from expanding the data to its 11-digit UPC-A form. The six digits after the
 * first are encoded with a parity row chosen by the number system and that check digit, and the
 * check digit is shown as text rather than encoded as bars.
 */
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	public class PdfUpceBarcode : PdfEanBarcode
	{
		private byte[][] parityPatterns;

		public PdfUpceBarcode()
		{

		}

		public PdfUpceBarcode(string data)
			: base(data)
		{

		}

		protected override void Initialize()
		{
			base.Initialize();

			separateCheckDigit = true;
			splitData = false;
			// Validation expects exactly seven characters, and ExpandToUpca and GetDataToEncode
			// index into the data on that basis.
			requiredLength = new[] { 7 };

			// Rows 0 to 9 serve number system 0 and rows 10 to 19 serve number system 1, indexed
			// by check digit. Each of the six entries is added to the digit's value, so a digit is
			// encoded as character code 0–9 when its entry is 0 and 16–25 when it is 16.
			parityPatterns = new byte[20][];
			parityPatterns[0] = new byte[] { 16, 16, 16, 00, 00, 00 };
			parityPatterns[1] = new byte[] { 16, 16, 00, 16, 00, 00 };
			parityPatterns[2] = new byte[] { 16, 16, 00, 00, 16, 00 };
			parityPatterns[3] = new byte[] { 16, 16, 00, 00, 00, 16 };
			parityPatterns[4] = new byte[] { 16, 00, 16, 16, 00, 00 };
			parityPatterns[5] = new byte[] { 16, 00, 00, 16, 16, 00 };
			parityPatterns[6] = new byte[] { 16, 00, 00, 00, 16, 16 };
			parityPatterns[7] = new byte[] { 16, 00, 16, 00, 16, 00 };
			parityPatterns[8] = new byte[] { 16, 00, 16, 00, 00, 16 };
			parityPatterns[9] = new byte[] { 16, 00, 00, 16, 00, 16 };
			parityPatterns[10] = new byte[] { 00, 00, 00, 16, 16, 16 };
			parityPatterns[11] = new byte[] { 00, 00, 16, 00, 16, 16 };
			parityPatterns[12] = new byte[] { 00, 00, 16, 16, 00, 16 };
			parityPatterns[13] = new byte[] { 00, 00, 16, 16, 16, 00 };
			parityPatterns[14] = new byte[] { 00, 16, 00, 00, 16, 16 };
			parityPatterns[15] = new byte[] { 00, 16, 16, 00, 00, 16 };
			parityPatterns[16] = new byte[] { 00, 16, 16, 16, 00, 00 };
			parityPatterns[17] = new byte[] { 00, 16, 00, 16, 00, 16 };
			parityPatterns[18] = new byte[] { 00, 16, 00, 16, 16, 00 };
			parityPatterns[19] = new byte[] { 00, 16, 16, 00, 16, 00 };

			symbolBars['\u00FF'] = new BarcodeCharacter('\u00FF', 0, new byte[] { 0, 1, 1, 1, 1, 1, 1 });
		}

		protected override string GetBarcodeText()
		{
			string tempData = ExpandToUpca(data);
			string checkSum = new string(GetCheckSumSymbols(tempData));
			// The text is the seven input digits followed by the check symbols, which are computed
			// from the expanded UPC-A form.
			return data + checkSum;
		}

		protected override string GetBarcodeSymbols()
		{
			string start = startSymbol != 0 && showStartStopCharacters ? new string(startSymbol, 1) : "";
			string stop = stopSymbol != 0 && showStartStopCharacters ? new string(stopSymbol, 1) : "";
			// The number system digit is dropped, so exactly six digits are encoded, one for each
			// entry of a parity row.
			return start + GetDataToEncode(data.Substring(1)) + stop;
		}

		protected override string GetDataToEncode(string originalData)
		{
			var dataToEncode = new System.Text.StringBuilder();

			string tempData = ExpandToUpca(data);

			// Converts the first check symbol to its digit value, then moves to the second block
			// of ten rows when the number system digit is not '0'. For example, check digit 4 with
			// number system 1 selects row 14.
			int num = GetCheckSumSymbols(tempData)[0] - 48;
			num = data[0] == '0' ? num : num + 10;

			var currentState = parityPatterns[num];
			// The parity row is chosen from the data field rather than from originalData, and
			// originalData may have at most six characters because each row has six entries.
			for (int i = 0; i < originalData.Length; i++)
			{
				int num2 = originalData[i] - '0';

				dataToEncode.Append((char)(num2 + currentState[i]));
			}

			return dataToEncode.ToString();
		}

		private string ExpandToUpca(string upceData)
		{
			string text = "";
			// The seventh digit decides the expansion. For example, "0123453" ends in '3', giving
			// "123" + "00000" + "45". With the leading "0" added, the result is "01230000045",
			// eleven digits. All four branches give ten digits after the first.
			if (upceData[6] == '0' || upceData[6] == '1' || upceData[6] == '2')
			{
				text = upceData.Substring(1, 2) + upceData.Substring(6, 1) + "0000" + upceData.Substring(3, 3);
			}
			if (upceData[6] == '3')
			{
				text = upceData.Substring(1, 3) + "00000" + upceData.Substring(4, 2);
			}
			if (upceData[6] == '4')
			{
				text = upceData.Substring(1, 4) + "00000" + upceData.Substring(5, 1);
			}
			if (upceData[6] == '5' || upceData[6] == '6' || upceData[6] == '7' || upceData[6] == '8' || upceData[6] == '9')
			{
				text = upceData.Substring(1, 5) + "0000" + upceData.Substring(6, 1);
			}
			return upceData.Substring(0, 1) + text;
		}

		internal protected override bool ValidateData(string rawData)
		{
			bool flag = base.ValidateData(rawData);
			// Runs only when the base checks pass, so rawData[0] is read only for data that
			// already passed them.
			if (flag && rawData[0] != '0' && rawData[0] != '1')
			{
				flag = false;
			}
			return flag;
		}
	}
}
