/*
 * Configures a barcode that uses '*' as both start and stop character, with digits and '-'
 * carrying values 0 to 10 and five-element width patterns. Checksums are switched on here.
 * GetCheckSumSymbols weights the values of the data characters from the right to derive a C
 * character. If the data plus C is at least 10 characters long, it derives a second K character
 * the same way. It returns one or two characters, or null when enableCheckSum is false.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represent Code11 bar code.
	/// </summary>
	public class PdfCode11Barcode : Pdf1DBarcode
	{
		/// <summary>
		/// Constructs the new Code11 bar code.
		/// </summary>
		public PdfCode11Barcode()
			: base()
		{

		}
		/// <summary>
		/// Constructs the new Code11 bar code. 
		/// </summary>
		/// <param name="data">Bar code data. Valid characters are digits '0'-'9' and '-'.</param>
		public PdfCode11Barcode(string data)
			: base(data)
		{

		}

		protected override void Initialize()
		{
			startSymbol = '*';
			stopSymbol = '*';
			allowedSymbols = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(29501);
			// With this flag set, GetCheckSumSymbols returns characters instead of null.
			enableCheckSum = true;

			rootNode['0'] = new MivaFen.Xamarin.iOS.QueueType('0', 0, new byte[] { 1, 1, 1, 1, 2 });
			// The second argument is the value the checksum weighting uses: each digit carries its
			// own number, '-' carries 10 and '*' carries 0.
			rootNode['1'] = new MivaFen.Xamarin.iOS.QueueType('1', 1, new byte[] { 2, 1, 1, 1, 2 });
			rootNode['2'] = new MivaFen.Xamarin.iOS.QueueType('2', 2, new byte[] { 1, 2, 1, 1, 2 });
			rootNode['3'] = new MivaFen.Xamarin.iOS.QueueType('3', 3, new byte[] { 2, 2, 1, 1, 1 });
			rootNode['4'] = new MivaFen.Xamarin.iOS.QueueType('4', 4, new byte[] { 1, 1, 2, 1, 2 });
			rootNode['5'] = new MivaFen.Xamarin.iOS.QueueType('5', 5, new byte[] { 2, 1, 2, 1, 1 });
			rootNode['6'] = new MivaFen.Xamarin.iOS.QueueType('6', 6, new byte[] { 1, 2, 2, 1, 1 });
			rootNode['7'] = new MivaFen.Xamarin.iOS.QueueType('7', 7, new byte[] { 1, 1, 1, 2, 2 });
			rootNode['8'] = new MivaFen.Xamarin.iOS.QueueType('8', 8, new byte[] { 2, 1, 1, 2, 1 });
			rootNode['9'] = new MivaFen.Xamarin.iOS.QueueType('9', 9, new byte[] { 2, 1, 1, 1, 1 });
			rootNode['-'] = new MivaFen.Xamarin.iOS.QueueType('-', 10, new byte[] { 1, 1, 2, 1, 1 });
			rootNode['*'] = new MivaFen.Xamarin.iOS.QueueType('*', 0, new byte[] { 1, 1, 2, 2, 1 });
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char cSymbol = '\0';
				char kSymbol = '\0';

				int sum = 0;
				string text = data;

				int length = text.Length;

				for (int i = 0; i < length; i++)
				{
					// Weights count from the rightmost character starting at 1 and cycle through
					// 1..10. For "123" the weights are 3, 2 and 1, so the sum is 1*3 + 2*2 + 3*1 =
					// 10, and 10 % 11 = 10 is passed to GetSymbolByValue.
					int weight = (length - i) % 10;

					if (weight == 0) weight = 10;

					MivaFen.Xamarin.iOS.QueueType symbol = rootNode[text[i]];

					// A null lookup adds nothing, so such a character does not affect the sum.
					if (symbol != null)
					{
						sum += symbol.DeleteAddin * weight;
					}
				}
				sum %= 11;
				cSymbol = GetSymbolByValue(sum);

				// When GetSymbolByValue returns '\0', nothing is appended, and K is then computed
				// over the data alone.
				if (cSymbol != '\0')
				{
					text += cSymbol.ToString();
				}
				// The length test counts the appended C, so 9 data characters plus C reach 10 and
				// trigger K. K weights cycle through 1..9 from the right over the data plus C.
				if (text.Length >= 10) // k-check enabled
				{
					sum = 0;
					length = text.Length;

					for (int i = 0; i < length; i++)
					{
						int weight = (length - i) % 9;

						if (weight == 0) weight = 9;

						MivaFen.Xamarin.iOS.QueueType symbol = rootNode[text[i]];

						if (symbol != null)
						{
							sum += symbol.DeleteAddin * weight;
						}
					}
					sum %= 11;
					kSymbol = GetSymbolByValue(sum);
				}
				// The array holds C at index 0, plus K at index 1 only when K is not '\0'. C
				// itself is stored even when it is '\0'.
				int count = 1;

				if (kSymbol != '\0')
				{
					count++;
				}
				char[] ckSymbols = new char[count];
				ckSymbols[0] = cSymbol;

				if (kSymbol != '\0')
				{
					ckSymbols[1] = kSymbol;
				}
				return ckSymbols;
			}
			return null;
		}
	}
}
