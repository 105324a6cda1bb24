namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a 2 of 5 COOP barcode.
	/// </summary>
	public class PdfCoop25Barcode : PdfCode25Barcode
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the PdfCoop25Barcode class.
		/// </summary>
		public PdfCoop25Barcode() { }

		/// <summary>
		/// Initializes a new instance of the PdfCoop25Barcode class with the specified data.
		/// </summary>
		/// <param name="data">The data to be encoded.</param>
		public PdfCoop25Barcode(string data) : base(data) { }

		#endregion

		#region methods

		/// <summary>
		/// Initializes the encoder.
		/// </summary>
		protected override void Initialize()
		{
			// These two code points are not in allowedSymbols, so user data can never be taken for
			// a start or stop symbol.
			this.startSymbol = '\u00FE';
			this.stopSymbol = '\u00FF';

			// The digits 0 to 9 are accepted as input, matching the patterns for 0 to 9 that are
			// defined below.
			this.allowedSymbols = "0123456789";
			// A wide element is drawn twice as wide as a narrow one. In the patterns, 2 means wide
			// and 1 means narrow.
			this.wideToNarrowRatio = 2.0;
			// Each digit uses five elements, two of them wide. For example '0' is wide, wide,
			// narrow, narrow, narrow.
			this.rootNode['0'] = new MivaFen.Xamarin.iOS.QueueType('0', 0, new byte[] { 0x02, 0x02, 0x01, 0x01, 0x01 });
			this.rootNode['1'] = new MivaFen.Xamarin.iOS.QueueType('1', 1, new byte[] { 0x01, 0x01, 0x01, 0x02, 0x02 });
			this.rootNode['2'] = new MivaFen.Xamarin.iOS.QueueType('2', 2, new byte[] { 0x01, 0x01, 0x02, 0x01, 0x02 });
			this.rootNode['3'] = new MivaFen.Xamarin.iOS.QueueType('3', 3, new byte[] { 0x01, 0x01, 0x02, 0x02, 0x01 });
			this.rootNode['4'] = new MivaFen.Xamarin.iOS.QueueType('4', 4, new byte[] { 0x01, 0x02, 0x01, 0x01, 0x02 });
			this.rootNode['5'] = new MivaFen.Xamarin.iOS.QueueType('5', 5, new byte[] { 0x01, 0x02, 0x01, 0x02, 0x01 });
			this.rootNode['6'] = new MivaFen.Xamarin.iOS.QueueType('6', 6, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x01 });
			this.rootNode['7'] = new MivaFen.Xamarin.iOS.QueueType('7', 7, new byte[] { 0x02, 0x01, 0x01, 0x01, 0x02 });
			this.rootNode['8'] = new MivaFen.Xamarin.iOS.QueueType('8', 8, new byte[] { 0x02, 0x01, 0x01, 0x02, 0x01 });
			this.rootNode['9'] = new MivaFen.Xamarin.iOS.QueueType('9', 9, new byte[] { 0x02, 0x01, 0x02, 0x01, 0x01 });

			// Start and stop use three elements and a value of 0, unlike the five-element data
			// digits.
			this.rootNode['\u00FE'] = new MivaFen.Xamarin.iOS.QueueType('\u00FE', 0, new byte[] { 0x02, 0x01, 0x02 });
			this.rootNode['\u00FF'] = new MivaFen.Xamarin.iOS.QueueType('\u00FF', 0, new byte[] { 0x01, 0x02, 0x02 });
		}

		#endregion
	}
}
