using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines Leitcode barcode implementation.
	/// </summary>
	public class PdfLeitcodeBarcode : PdfCode25InterleavedBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfLeitcodeBarcode class.
		/// </summary>
		public PdfLeitcodeBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfLeitcodeBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfLeitcodeBarcode(string data) : base(data)
		{ }
		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to Leitcode specification.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.requiredLength = new int[] { 13 };

			this.showCheckSum = true;
		}

		/// <summary>
		/// Override is used to calculate ISO 15630-2 checksum symbols.
		/// </summary>
		/// <returns>Array of char symbols.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			char[] symbols = new char[1];
			int sum = 0;
			int[] weight = new int[] { 4, 9 };

			for (int i = 0; i < data.Length; i++)
			{
				sum += (data[i] - '0') * weight[i % 2];
			}

			sum %= 10;
			sum = (10 - sum) % 10;

			symbols[0] = (char)('0' + sum);

			return symbols;
		}

		protected override string GetBarcodeText()
		{
			string data = base.GetBarcodeText();
			data = data.Substring(0, 5) + "/" + data.Substring(5, 3) + "/" + data.Substring(8, 3) + "/" + data.Substring(11, 2) + "/" + data.Substring(13, 1);
			return data;
		}

		#endregion Overrides
	}
}
