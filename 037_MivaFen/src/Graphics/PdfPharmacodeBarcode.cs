using System;
using System.Text;
using MivaFen.Wpf;
#if WPF
#endif

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides defines base Pharmacode barcode implementation.
	/// </summary>
	public class PdfPharmacodeBarcode : Pdf1DBarcode
	{
		#region Members

		/// <summary>
		/// Defines the wide to narrow ratio of barcode elements.
		/// </summary>
		protected double wideToNarrowRatio;

		#endregion Members

		#region Constructors


		/// <summary>
		/// Initializes a new instance of the PdfPharmacodeBarcode class.
		/// </summary>
		public PdfPharmacodeBarcode() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the PdfPharmacodeBarcode class.
		/// </summary>
		/// <param name="data">String that will be encoded in barcode.</param>
		public PdfPharmacodeBarcode(string data) : base(data)
		{ }
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the wide to narrow ratio of barcode elements.
		/// </summary>
		public double WideToNarrowRatio
		{
			get
			{
				return this.wideToNarrowRatio;
			}
			set
			{
				this.wideToNarrowRatio = value;
			}
		}

		/// <summary>
		/// Gets or sets the intercharacter space size.
		/// </summary>
		public double IntercharacterSpaceSize
		{
			get
			{
				return this.intercharacterGapSize;
			}
			set
			{
				this.intercharacterGapSize = value;
			}
		}
		#endregion Properties

		#region Overrides

		/// <summary>
		/// Method is used to initialize variables according to Pharmacode specification.
		/// </summary>
		protected override void Initialize()
		{
			this.startSymbol = (char)0;
			this.stopSymbol = (char)0;
			this.xDimension = 1.44f;
			this.wideToNarrowRatio = 3;
			this.intercharacterGapSize = 2.8f;


			allowedSymbols = "0123456789";

			containerMap['0'] = new VectorHelper('0', 0, new byte[] { 3 });
			containerMap['1'] = new VectorHelper('1', 1, new byte[] { 1 });

		}

		internal override double JoinForm(char symbol, double x, double y, double height, double barWidth)
		{
			// get the bar state to determine how should we draw it
			VectorHelper currentToken = containerMap[symbol];

			double initialX = x;

			x = this.left + x;

			// the bar is wide (3)
			if (currentToken.SelectActivator[0] > 1)
			{
				// draw the wide bar
				this.firstFilter.AttachEmulator(x + this.barWidthReduction / 2, y,
												barWidth * this.wideToNarrowRatio - this.barWidthReduction, height, this.barColor);

				x += barWidth * this.wideToNarrowRatio;
			}

			// the bar is thin (1)
			else
			{
				// draw the narrow bar
				this.firstFilter.AttachEmulator(x + this.barWidthReduction / 2, y,
												barWidth - this.barWidthReduction, height, this.barColor);

				x += barWidth;
			}

			return x - this.left - initialX;
		}
		/// <summary>
		/// Method returns the string data that needs to be encoded. Validation is not performed in this method.
		/// </summary>
		/// <param name="originalData">The original unencoded data string.</param>
		/// <returns>The string data that should be encoded.</returns>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder builder = new StringBuilder();

			int number = Int32.Parse(originalData);

			while (number != 0)
			{
				if (number % 2 == 0)
				{
					builder.Insert(0, "0");
					number = (number - 2) / 2;
				}
				else
				{
					builder.Insert(0, "1");
					number = (number - 1) / 2;
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gets whether the data string is valid.
		/// </summary>
		/// <param name="rawData">Data string to check.</param>
		/// <returns>True if data string is valid, otherwise false.</returns>
		protected internal override bool ValidateData(string rawData)
		{
			bool isValid = base.ValidateData(rawData);

			if (isValid)
			{
				int number = Int32.Parse(rawData);

				isValid = number >= 3 && number <= 131070 ? true : false;
			}

			return isValid;
		}
		#endregion Overrides
	}
}
