using System;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines RM4SCC barcode implementation.
	/// </summary>
	public class PdfRm4sccBarcode : PdfPostalBarcode
	{
		#region Members

		private char[][] checksumMatrix;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfRm4sccBarcode class.
		/// </summary>
		public PdfRm4sccBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfRm4sccBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfRm4sccBarcode(string data) : base(data)
		{ }
		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to RM4SCC specification.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.startSymbol = '(';
			this.stopSymbol = ')';

			enableCheckSum = true;

			allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

			checksumMatrix = new char[6][];
			checksumMatrix[0] = new char[] { 'Z', 'U', 'V', 'W', 'X', 'Y' };
			checksumMatrix[1] = new char[] { '5', '0', '1', '2', '3', '4' };
			checksumMatrix[2] = new char[] { 'B', '6', '7', '8', '9', 'A' };
			checksumMatrix[3] = new char[] { 'H', 'C', 'D', 'E', 'F', 'G' };
			checksumMatrix[4] = new char[] { 'N', 'I', 'J', 'K', 'L', 'M' };
			checksumMatrix[5] = new char[] { 'T', 'O', 'P', 'Q', 'R', 'S' };

			containerMap['0'] = new AspectToken('0', 257, new byte[] { 0, 0, 2, 2 });
			containerMap['1'] = new AspectToken('1', 258, new byte[] { 0, 6, 3, 2 });
			containerMap['2'] = new AspectToken('2', 259, new byte[] { 0, 6, 2, 3 });
			containerMap['3'] = new AspectToken('3', 260, new byte[] { 6, 0, 3, 2 });
			containerMap['4'] = new AspectToken('4', 261, new byte[] { 6, 0, 2, 3 });
			containerMap['5'] = new AspectToken('5', 256, new byte[] { 6, 6, 3, 3 });
			containerMap['6'] = new AspectToken('6', 513, new byte[] { 0, 3, 6, 2 });
			containerMap['7'] = new AspectToken('7', 514, new byte[] { 0, 2, 0, 2 });
			containerMap['8'] = new AspectToken('8', 515, new byte[] { 0, 2, 6, 3 });
			containerMap['9'] = new AspectToken('9', 516, new byte[] { 6, 3, 0, 2 });
			containerMap['A'] = new AspectToken('A', 517, new byte[] { 6, 3, 6, 3 });
			containerMap['B'] = new AspectToken('B', 512, new byte[] { 6, 2, 0, 3 });
			containerMap['C'] = new AspectToken('C', 769, new byte[] { 0, 3, 2, 6 });
			containerMap['D'] = new AspectToken('D', 770, new byte[] { 0, 2, 3, 6 });
			containerMap['E'] = new AspectToken('E', 771, new byte[] { 0, 2, 2, 0 });
			containerMap['F'] = new AspectToken('F', 772, new byte[] { 6, 3, 3, 6 });
			containerMap['G'] = new AspectToken('G', 773, new byte[] { 6, 3, 2, 0 });
			containerMap['H'] = new AspectToken('H', 768, new byte[] { 6, 2, 3, 0 });
			containerMap['I'] = new AspectToken('I', 1025, new byte[] { 3, 0, 6, 2 });
			containerMap['J'] = new AspectToken('J', 1026, new byte[] { 3, 6, 0, 2 });
			containerMap['K'] = new AspectToken('K', 1027, new byte[] { 3, 6, 6, 3 });
			containerMap['L'] = new AspectToken('L', 1028, new byte[] { 2, 0, 0, 2 });
			containerMap['M'] = new AspectToken('M', 1029, new byte[] { 2, 0, 6, 3 });
			containerMap['N'] = new AspectToken('N', 1024, new byte[] { 2, 6, 0, 3 });
			containerMap['O'] = new AspectToken('O', 1281, new byte[] { 3, 0, 2, 6 });
			containerMap['P'] = new AspectToken('P', 1282, new byte[] { 3, 6, 3, 6 });
			containerMap['Q'] = new AspectToken('Q', 1283, new byte[] { 3, 6, 2, 0 });
			containerMap['R'] = new AspectToken('R', 1284, new byte[] { 2, 0, 3, 6 });
			containerMap['S'] = new AspectToken('S', 1285, new byte[] { 2, 0, 2, 0 });
			containerMap['T'] = new AspectToken('T', 1280, new byte[] { 2, 6, 3, 0 });
			containerMap['U'] = new AspectToken('U', 1, new byte[] { 3, 3, 6, 6 });
			containerMap['V'] = new AspectToken('V', 2, new byte[] { 3, 2, 0, 6 });
			containerMap['W'] = new AspectToken('W', 3, new byte[] { 3, 2, 6, 0 });
			containerMap['X'] = new AspectToken('X', 4, new byte[] { 2, 3, 0, 6 });
			containerMap['Y'] = new AspectToken('Y', 5, new byte[] { 2, 3, 6, 0 });
			containerMap['Z'] = new AspectToken('Z', 0, new byte[] { 2, 2, 0, 0 });
			containerMap['('] = new AspectToken('(', 0, new byte[] { 3 });
			containerMap[')'] = new AspectToken(')', 0, new byte[] { 2 });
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
				int rowSum = 0;
				int colSum = 0;

				for (int i = 0; i < data.Length; i++)
				{
					AspectToken token = (AspectToken)containerMap[data[i]];
					rowSum += (token.ConnectPath >> 8);
					colSum += (token.ConnectPath & 0xFF);
				}

				rowSum = rowSum % 6;
				colSum = colSum % 6;

				symbols[0] = checksumMatrix[rowSum][colSum];

				return symbols;
			}
			return null;
		}
		#endregion Overrides


	}
}
