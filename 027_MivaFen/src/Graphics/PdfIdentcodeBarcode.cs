/*
 * Interleaved 2-of-5 for 11-digit data. It computes a mod-10 check digit with weights 4 and 9
 * alternating from the first character, and splits the display text into groups joined by
 * separator strings.
 */
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode
	{
		public PdfIdentcodeBarcode() : base() { }

		public PdfIdentcodeBarcode(string data) : base(data) { }

		protected override void Initialize()
		{
			base.Initialize();

			this.requiredLength = new int[] { 11 };
			this.showCheckSum = true;
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			char[] data = new char[1];

			int sum = 0;
			int[] checkSumWeight = new int[] { 4, 9 };

			var al = 0;
			while (al < this.data.Length)
			{
				// Even positions are weighted 4 and odd positions 9. For example, "12" gives 1*4 +
				// 2*9 = 22, so the check digit is (10 - 2) % 10 = 8.
				sum += (this.data[al] - 48) * checkSumWeight[al % 2];
				al++;
			}

			sum = sum % 10;
			sum = (10 - sum) % 10;

			data[0] = (char)(48 + sum);

			return data;
		}

		protected override string GetBarcodeText()
		{
			string odp = base.GetBarcodeText();

			// Needs at least 12 characters of text. Splits them into groups of 2, 3, 3, 3 and 1,
			// joined by ClientSettings strings.
			odp = odp.Substring(0, 2) + ClientSettings.CloneDirectory(24475) + odp.Substring(2, 3) + ClientSettings.CloneDirectory(18831) + odp.Substring(5, 3) + ClientSettings.CloneDirectory(24475) + odp.Substring(8, 3) + ClientSettings.CloneDirectory(18831) + odp.Substring(11, 1);
			return odp;
		}
	}

}
