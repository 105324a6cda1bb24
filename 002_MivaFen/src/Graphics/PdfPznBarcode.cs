using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode type PZN.
	/// </summary>
	public class PdfPznBarcode : PdfCode39Barcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfPznBarcode"/> class.
		/// </summary>
		public PdfPznBarcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfPznBarcode"/> class.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfPznBarcode(string data)
		{
			// The data is assigned after the base constructor has run, so the PZN digit set and
			// length are in force when it is validated.
			Data = data;
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			base.Initialize();
			allowedSymbols = "0123456789";
			requiredLength = new[]
			{
				6,
			};
			// The check digit is displayed at the end of the "PZN-" text.
			showCheckSum = true;
		}
		/// <summary>
		/// Returns string containing symbols related to checksum.
		/// </summary>
		/// <returns>String containing checksum symbols or null if checksum is disabled or not required.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			var iSum = 0;
			var factor = 2;
			// The sum runs over the encoded form of the data, so any prefix that GetDataToEncode
			// adds is weighted too.
			var dataAfterEncode = GetDataToEncode(data);
			for (var i = 0; i < dataAfterEncode.Length; i++)
			{
				MivaFen.NetCore.BarcodeCharacter box = symbolBars[dataAfterEncode[i]];
				// Weights start at 2 and go up by one for each symbol.
				iSum += box.Value * factor;
				factor++;
			}

			iSum = iSum % 11;
			// A remainder of 10 has no single check digit, so null is returned for it.
			if (iSum != 10)
			{
				var symbol = GetSymbolByValue(iSum);
				if (symbol != '\0')
				{
					return new[]
					{
						symbol
					};
				}
			}
			return null;
		}

		protected override string GetBarcodeSymbols()
		{
			string barcodeSymbols = base.GetBarcodeSymbols();
			// The dash is placed after the first symbol, which is the start character.
			return barcodeSymbols.Insert(1, "-");
		}

		protected override string GetBarcodeText()
		{
			// The null char means no check digit is shown, so nothing is appended for it.
			char checksum = '\0';
			if (showCheckSum)
			{
				char[] symbols = GetCheckSumSymbols();
				if (symbols != null)
				{
					checksum = symbols[0];
				}
			}

			var text = "PZN-" + data;
			if (checksum != '\0')
			{
				text += checksum.ToString();
			}
			return text;
		}
	}
}
