using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines base SCC-14 barcode implementation.
	/// </summary>
	public class PdfScc14Barcode : PdfCode128CBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfScc14Barcode class.
		/// </summary>
		public PdfScc14Barcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfScc14Barcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfScc14Barcode(string data) : base(data)
		{ }

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to GS1 DataBar specification.
		/// </summary>
		/// <exfmlss refid="Barcode.DataBar"/>
		protected override void Initialize()
		{
			base.Initialize();

			allowedSymbols = "0123456789";

			requiredLength = new int[] { 13 };

			showCheckSum = true;
			enableCheckSum = true;
		}

		/// <summary>
		/// Gets checksum symbols.
		/// </summary>
		/// <returns>Array of checksum symbols.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] symbols = new char[1];
				int sum = 0;
				bool evenDigit = true;

				for (int i = data.Length - 1; i >= 0; i--)
				{
					int offset = (evenDigit ? 3 : 1);

					int value = data[i] - '0';

					sum += (value * offset);

					evenDigit = !evenDigit;
				}

				if (sum % 10 == 0)
				{
					symbols[0] = '0';
				}
				else
				{
					symbols[0] = (char)('0' + (10 - (sum % 10)));
				}

				return symbols;
			}
			return null;
		}

		/// <summary>
		/// Method is used to get barcode text.
		/// </summary>
		/// <returns>Barcode text.</returns>
		protected override string GetBarcodeText()
		{
			string checkSum = "";
			if (showCheckSum)
			{
				char[] symbols2 = GetCheckSumSymbols();
				if (symbols2 != null)
				{
					checkSum = new String(symbols2[0], 1);
				}
			}

			return "02" + data + checkSum;
		}

		/// <summary>
		/// Method is used to get barcode symbols for encoding.
		/// </summary>
		/// <returns>Barcode symbols.</returns>
		protected override string GetBarcodeSymbols()
		{
			string startSymbols = startSymbol == (char)0 || !showStartStopCharacters ? "" : new String(startSymbol, 1);


			string stopSymbols = stopSymbol == (char)0 || !showStartStopCharacters ? "" : new String(stopSymbol, 1);

			string symbols1 = new String((char)0xF0, 1);
			char[] checkSumSymbols = GetCheckSumSymbols();
			string checkSum = checkSumSymbols == null ? "" : new String(checkSumSymbols[0], 1);

			return startSymbols + symbols1 + "02" + data + checkSum + stopSymbols;
		}

		#endregion Overrides
	}
}
