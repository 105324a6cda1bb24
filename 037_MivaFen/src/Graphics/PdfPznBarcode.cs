using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines base PZN barcode implementation.
	/// </summary>
	public class PdfPznBarcode : PdfCode39Barcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfPznBarcode class.
		/// </summary>
		public PdfPznBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfPznBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfPznBarcode(string data)
		{
			Data = data;
		}
		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Initializes values for new specification.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.allowedSymbols = "0123456789";

			this.requiredLength = new int[] { 6 };

			this.showCheckSum = true;

		}

		/// <summary>
		/// Gets checksum symbols.
		/// </summary>
		/// <returns>Checksum char for current data.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			int sum = 0;
			int offset = 2;

			string encodedString = GetDataToEncode(data);

			for (int i = 0; i < encodedString.Length; i++)
			{
				VectorHelper helper = containerMap[encodedString[i]];
				sum += helper.ConnectPath * offset;

				offset++;
			}

			sum = sum % 11;
			if (sum != 10)
			{
				char checkValue = GetSymbolByValue(sum);

				if (checkValue != 0)
				{
					return new char[] { checkValue };
				}
			}
			return null;
		}

		/// <summary>
		/// Method is used to get barcode symbols for encoding.
		/// </summary>
		/// <returns>Barcode symbols.</returns>
		protected override string GetBarcodeSymbols()
		{
			string symbols = base.GetBarcodeSymbols();

			symbols = symbols.Insert(1, "-");

			return symbols;
		}

		/// <summary>
		/// Method is used to get barcode text.
		/// </summary>
		/// <returns>Barcode text.</returns>
		protected override string GetBarcodeText()
		{
			char checkChar = '\0';
			char[] checkCharArr = null;
			if (this.showCheckSum)
			{
				checkCharArr = GetCheckSumSymbols();
				if (checkCharArr != null)
				{
					checkChar = checkCharArr[0];
				}
			}

			string text = "PZN-" + data;

			if (checkChar != '\0')
			{
				text = text + checkChar;
			}

			return text;
		}
		#endregion Overrides

	}
}
