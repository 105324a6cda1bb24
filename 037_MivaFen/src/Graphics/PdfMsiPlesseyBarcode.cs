using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines base MSI Plessey barcode implementation.
	/// </summary>
	public class PdfMsiPlesseyBarcode : Pdf1DBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfMsiPlesseyBarcode class.
		/// </summary>
		public PdfMsiPlesseyBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfMsiPlesseyBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfMsiPlesseyBarcode(string data) : base(data)
		{ }
		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to MSI Plessey specification.
		/// </summary>
		/// <exfmlss refid="Barcode.MsiPlessey"/>
		protected override void Initialize()
		{
			this.startSymbol = Convert.ToChar(0xFE);
			this.stopSymbol = Convert.ToChar(0xFF);
			this.enableCheckSum = true;

			this.allowedSymbols = "0123456789";

			this.intercharacterGapSize = 0;

			containerMap['0'] = new VectorHelper('0', 0, new byte[] { 1, 2, 1, 2, 1, 2, 1, 2 });
			containerMap['1'] = new VectorHelper('1', 1, new byte[] { 1, 2, 1, 2, 1, 2, 2, 1 });
			containerMap['2'] = new VectorHelper('2', 2, new byte[] { 1, 2, 1, 2, 2, 1, 1, 2 });
			containerMap['3'] = new VectorHelper('3', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1 });
			containerMap['4'] = new VectorHelper('4', 4, new byte[] { 1, 2, 2, 1, 1, 2, 1, 2 });
			containerMap['5'] = new VectorHelper('5', 5, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1 });
			containerMap['6'] = new VectorHelper('6', 6, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2 });
			containerMap['7'] = new VectorHelper('7', 7, new byte[] { 1, 2, 2, 1, 2, 1, 2, 1 });
			containerMap['8'] = new VectorHelper('8', 8, new byte[] { 2, 1, 1, 2, 1, 2, 1, 2 });
			containerMap['9'] = new VectorHelper('9', 9, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1 });
			containerMap[(char)0xFE] = new VectorHelper((char)0xFE, 0, new byte[] { 2, 1});
			containerMap[(char)0xFF] = new VectorHelper((char)0xFF, 0, new byte[] { 1, 2, 1 });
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

				int offset = 2;

				for (int i = data.Length - 1; i >= 0; i--)
				{
					int value = data[i] - '0';

					sum += (value * offset);

					offset++;
					if (offset > 7)
					{
						offset = 2;
					}
				}

				if (sum % 11 == 0)
				{
					symbols[0] = '0';
				}
				else if (sum % 11 == 1)
				{
					symbols = new char[] { '1', '0' };
				}
				else
				{
					symbols[0] = (char)('0' + (11 - (sum % 11)));
				}

				return symbols;
			}
			return null;
		}
		#endregion Overrides
	}
}
