/*
 * Encodes digit strings as a Code 25 barcode whose elements are either narrow or wide. Initialize
 * builds the currentOptions table of patterns for 0–9, start and stop; GetCheckSumSymbols derives
 * one optional check digit; UnregisterSymbol and ChangeComponent measure and draw a symbol,
 * scaling wide elements by wideToNarrowRatio.
 */
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Code25 standard barcode.
	/// </summary>
	public class PdfCode25Barcode : Pdf1DBarcode
	{
		/// <summary>
		/// Width of a wide element in units of a narrow one; Initialize sets it to 3, and the
		/// property can change it afterwards.
		/// </summary>
		protected double wideToNarrowRatio;

		/// <summary>
		/// Initializes a new instance of the PdfCode25Barcode class.
		/// </summary>
		public PdfCode25Barcode() : base() { }

		/// <summary>
		/// Initializes a new instance of the PdfCode25Barcode class.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfCode25Barcode(string data) : base(data) { }
        /// <summary>
        /// Gets/Sets wide to narrow barcode ratio. For example: 3:1
        /// </summary>
        public double WideToNarrowRatio
		{
			get { return this.wideToNarrowRatio; }
			set { this.wideToNarrowRatio = value; }
		}

		protected override void Initialize()
		{
			startSymbol = (char)254;
			stopSymbol = (char)255;
			// Only digits are allowed, which GetCheckSumSymbols relies on when it subtracts 48
			// from each char.
			allowedSymbols = "0123456789"; this.wideToNarrowRatio = 3;
			//bar values (wide = 3, narrow = 1)
			currentOptions[(char)48] = new EditorSettings((char)48, 0, new byte[] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });//0
			currentOptions[(char)49] = new EditorSettings((char)49, 1, new byte[] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });//1		         
			currentOptions[(char)50] = new EditorSettings((char)50, 2, new byte[] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });//2		         
			currentOptions[(char)51] = new EditorSettings((char)51, 3, new byte[] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });//3		        
			currentOptions[(char)52] = new EditorSettings((char)52, 4, new byte[] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });//4		         
			currentOptions[(char)53] = new EditorSettings((char)53, 5, new byte[] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });//5		         
			currentOptions[(char)54] = new EditorSettings((char)54, 6, new byte[] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });//6		         
			currentOptions[(char)55] = new EditorSettings((char)55, 7, new byte[] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });//7		         
			currentOptions[(char)56] = new EditorSettings((char)56, 8, new byte[] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });//8		         
			currentOptions[(char)57] = new EditorSettings((char)57, 9, new byte[] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });//9
			currentOptions[(char)startSymbol] = new EditorSettings((char)startSymbol, 0, new byte[] { 3, 1, 3, 1, 1 });//Start
			currentOptions[(char)stopSymbol] = new EditorSettings((char)stopSymbol, 0, new byte[] { 3, 1, 1, 1, 3 });//Stop
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				char[] tempResult = new char[1];
				int sum = 0;

				bool weight3 = true;
				// Weights run 3, 1, 3, … from the rightmost digit. Example: "123" gives 3·3 + 2·1
				// + 1·3 = 14, then 10 − 4 = 6, so the check digit is '6'.
				for (int index = data.Length - 1; index >= 0; index--)
				{
					int currentWeight = weight3 ? 3 : 1;
					int currentDigit = data[index] - 48;
					sum += currentDigit * currentWeight;
					weight3 = !weight3;
				}
				// A sum already divisible by 10 yields '0' rather than 10 − 0, keeping the result
				// a single digit.
				if (sum % 10 == 0)
				{
					tempResult[0] = (char)48;
				}
				else
				{
					tempResult[0] = (char)(48 + (10 - (sum % 10)));
				}
				return tempResult;
			}
			return null;
		}

		internal override double UnregisterSymbol(char syncObjectHandle)
		{
			EditorSettings character = (EditorSettings)currentOptions[syncObjectHandle];
			// A char with no table entry contributes zero width.
			if (character == null) return 0;
			return character.DeployDatabase(this.wideToNarrowRatio);
		}

		/// <summary>
		/// Draws one symbol starting at left + firstNode and returns how far it advanced. Even
		/// pattern indexes are bars and odd ones spaces; any element above 1 is wide and takes
		/// nodeID · wideToNarrowRatio, otherwise nodeID. Example: the start pattern {3,1,3,1,1}
		/// with ratio 3 and nodeID 1 advances 3+1+3+1+1 = 9.
		/// </summary>
		internal override double ChangeComponent(char syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID)
		{
			EditorSettings character = (EditorSettings)currentOptions[syncObjectHandle];

			double orignew = firstNode;
			firstNode = left + firstNode;

			if (character != null)
			{
				for (int i = 0; i < character.DisconnectFile.Length; i++)
				{
					if (i % 2 == 0)
					{
						if (character.DisconnectFile[i] > 1)
						{
							// Each bar is shifted right by half of barWidthReduction and narrowed
							// by all of it, so it stays centred in its slot while the advance
							// still uses the full width.
							cancelInitialized.DeployDatabase(firstNode + barWidthReduction / 2, nodeInstance, nodeID * this.wideToNarrowRatio - barWidthReduction, handlerID, barColor);
							firstNode += nodeID * this.wideToNarrowRatio;
						}
						else
						{
							cancelInitialized.DeployDatabase(firstNode + barWidthReduction / 2, nodeInstance, nodeID - barWidthReduction, handlerID, barColor);
							firstNode += nodeID;
						}
					}
					else
					{
						if (character.DisconnectFile[i] > 1) firstNode += nodeID * this.wideToNarrowRatio;
						else firstNode += nodeID;
					}
				}
			}
			// Subtracting left and the starting offset leaves only this symbol's width; an unknown
			// char returns 0.
			return firstNode - left - orignew;
		}
	}
}
