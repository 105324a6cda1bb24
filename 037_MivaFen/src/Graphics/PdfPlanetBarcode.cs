using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines base PLANET barcode implementation.
	/// </summary>
	public class PdfPlanetBarcode : PdfPostalBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfPlanetBarcode class.
		/// </summary>
		public PdfPlanetBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfPlanetBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfPlanetBarcode(string data) : base(data)
		{ }

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to PLANET specification.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.startSymbol = this.stopSymbol = (char)0x2A;

			enableCheckSum = true;

			allowedSymbols = "0123456789";

			requiredLength = new int[] { 12, 14 };

			containerMap['0'] = new AspectToken('0', 0, new byte[] { 1, 1, 2, 2, 2 });
			containerMap['1'] = new AspectToken('1', 1, new byte[] { 2, 2, 2, 1, 1 });
			containerMap['2'] = new AspectToken('2', 2, new byte[] { 2, 2, 1, 2, 1 });
			containerMap['3'] = new AspectToken('3', 3, new byte[] { 2, 2, 1, 1, 2 });
			containerMap['4'] = new AspectToken('4', 4, new byte[] { 2, 1, 2, 2, 1 });
			containerMap['5'] = new AspectToken('5', 5, new byte[] { 2, 1, 2, 1, 2 });
			containerMap['6'] = new AspectToken('6', 6, new byte[] { 2, 1, 1, 2, 2 });
			containerMap['7'] = new AspectToken('7', 7, new byte[] { 1, 2, 2, 2, 1 });
			containerMap['8'] = new AspectToken('8', 8, new byte[] { 1, 2, 2, 1, 2 });
			containerMap['9'] = new AspectToken('9', 9, new byte[] { 1, 2, 1, 2, 2 });
			containerMap[(char)0x2A] = new AspectToken((char)0x2A, 0, new byte[] { 2 });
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

				for (int i = data.Length - 1; i >= 0; i--)
				{
					int value = data[i] - '0';

					sum += value;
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

		#endregion Overrides
	}
}
