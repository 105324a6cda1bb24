namespace MivaFen.Graphics
{
	/// <summary>
	/// This class provides support for Identcode barcodes
	/// </summary>
	public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode
	{
        /// <summary>
        /// Initialiaze new PdfIdentcodeBarcode instance.
        /// </summary>
        public PdfIdentcodeBarcode() 
		{
		}
		
		/// <summary>
		/// Initialiaze new PdfIdentcodeBarcode instance.
		/// </summary>
		public PdfIdentcodeBarcode(string data) : base(data) {}

		/// <summary>
		///  Initialize content storage and tables.
		/// </summary>
        protected override void Initialize()
        {
            base.Initialize();
	
			// Data is 11 digits. With the check digit the text has 12 characters, which the
			// formatting in GetBarcodeText relies on.
			this.requiredLength = new int[1] {11}; // mandatory length
			this.showCheckSum = true; // mandatory
		}

		/// <summary>
		/// Evaluate check sum symbols.
		/// </summary>
		/// <returns>Check sum symbols.</returns>
		protected internal override char[] GetCheckSumSymbols() 
		{ 
			char[] checkSum = new char[1];
			int tempResult = 0;
			// Weights run from the left: 4, 9, 4... Example: "12" gives 1*4 + 2*9 = 22, so the
			// check digit is (10 - 2) % 10 = 8.
			int[] multiplier = {4, 9};

			for (int i = 0; i < this.data.Length; i++)
			{
				tempResult += (this.data[i] - 0x30) * multiplier[i%2];
			}

			tempResult %= 10;
			tempResult = (10 - tempResult) % 10;
						
			checkSum[0] = (char) (0x30 + tempResult);

			return checkSum;
		}

		/// <summary>
		/// Get barcode text.
		/// </summary>
		/// <returns>Barcode text.</returns>
		protected override string GetBarcodeText()
		{
			string dataAux = base.GetBarcodeText();
			
			// Example: "123456789012" becomes "12.345-678.901-2". This needs the 12-character
			// text, so any shorter text throws.
			dataAux = dataAux.Substring(0, 2) + "." + dataAux.Substring(2,3) + "-" + dataAux.Substring(5,3) + "." + dataAux.Substring(8,3) + "-" + dataAux.Substring(11,1);

			return dataAux;
		}
	}
}
