using System;
using MivaFen.Wpf;
#if WPF
using System.Windows.Media;
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines base Code 25 Matrix barcode implementation.
	/// </summary>
	public class PdfMatrix25Barcode : PdfCode25Barcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfMatrix25Barcode class.
		/// </summary>
		public PdfMatrix25Barcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfMatrix25Barcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfMatrix25Barcode(string data) : base(data)
		{ }

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to Code 25 Matrix specification.
		/// </summary>
		protected override void Initialize()
		{
			this.startSymbol = this.stopSymbol = Convert.ToChar(0xFF);

			allowedSymbols = "0123456789";

			this.wideToNarrowRatio = 2;

			containerMap['0'] = new VectorHelper('0', 0, new byte[] { 1, 1, 2, 2, 1 });
			containerMap['1'] = new VectorHelper('1', 1, new byte[] { 2, 1, 1, 1, 2 });
			containerMap['2'] = new VectorHelper('2', 2, new byte[] { 1, 2, 1, 1, 2 });
			containerMap['3'] = new VectorHelper('3', 3, new byte[] { 2, 2, 1, 1, 1 });
			containerMap['4'] = new VectorHelper('4', 4, new byte[] { 1, 1, 2, 1, 2 });
			containerMap['5'] = new VectorHelper('5', 5, new byte[] { 2, 1, 2, 1, 1 });
			containerMap['6'] = new VectorHelper('6', 6, new byte[] { 1, 2, 2, 1, 1 });
			containerMap['7'] = new VectorHelper('7', 7, new byte[] { 1, 1, 1, 2, 2 });
			containerMap['8'] = new VectorHelper('8', 8, new byte[] { 2, 1, 1, 2, 1 });
			containerMap['9'] = new VectorHelper('9', 9, new byte[] { 1, 2, 1, 2, 1 });
			containerMap[(char)0xFF] = new VectorHelper((char)0xFF, 0, new byte[] { 2, 1, 1, 1, 1 });
		}

		#endregion Overrides
	}
}
