using System;

using System.Linq;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a base class for all barcode representations.
	/// </summary>
	public abstract class PdfBarcode
	{
		internal MivaFen.Xamarin.Mac.BarcodeRenderer renderer;
	
		protected double left;
		internal double top;

		protected PdfColor backgroundColor;
		protected PdfColor barColor;
		protected PdfColor textColor;

		protected string data;

		private PdfBarcodeQuietZones quietZones;

		protected double xDimension;
		protected double yDimension;

		/// <summary>
		/// Create an new instance of class <see cref="PdfBarcode"/>.
		/// </summary>
		public PdfBarcode()
		{
			backgroundColor = new PdfRgbColor(255, 255, 255);//White
			barColor = new PdfRgbColor(0, 0, 0);//Black
			textColor = new PdfRgbColor(0, 0, 0); //Black

			// Every barcode owns its renderer; Graphics must be set before Render is called.
			renderer = new MivaFen.Xamarin.Mac.BarcodeRenderer();

			// The module width and bar height are in points; quiet zones are counted in modules.
			xDimension = 0.864;
			yDimension = 50;

			quietZones = new PdfBarcodeQuietZones();

			quietZones.Top = quietZones.Bottom = quietZones.Right = quietZones.Left = 3;
		}

		internal PdfGraphics Graphics { get => renderer.Graphics; set => renderer.Graphics = value; }
		internal double QuietZoneLeft => quietZones.Left;
		internal double QuietZoneRight => quietZones.Right;
		internal double QuietZoneTop => quietZones.Top;
		internal double QuietZoneBottom => quietZones.Bottom;

		internal double Left { get => left; set => left = value; }
		internal double Top { get => top; set => top = value; }

		/// <summary>
		/// Get the width of the barcode.
		/// </summary>
		public double Width
		{
			get
			{
				return GetActualWidth();
			}
		}

		/// <summary>
		/// Get the height of the barcode.
		/// </summary>
		public double Height
		{
			get
			{
				return GetActualHeight();
			}
		}

		/// <summary>
		/// Gets or sets barcode background color.
		/// </summary>
		public PdfColor BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			set
			{
				backgroundColor = value;
			}
		}

		/// <summary>
		/// Gets or sets barcode stripes color.
		/// </summary>
		public PdfColor BarColor
		{
			get
			{
				return barColor;
			}
			set
			{
				barColor = value;
			}
		}

		/// <summary>
		/// Gets or sets barcode text color.
		/// </summary>
		public PdfColor TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				textColor = value;
			}
		}

		/// <summary>
		/// Gets or sets barcode represented data.
		/// </summary>
		public string Data
		{
			get
			{
				return this.data;
			}
			set
			{
				// A setter rejects invalid data and leaves the previous value untouched.
				if (!ValidateData(value))
				{
					throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(134), FileCollection.DetachQueue(31185));
				}

				this.data = value;
			}
		}

		/// <summary>
		/// Gets barcode document quiet zone dimensions.
		/// </summary>
		public PdfBarcodeQuietZones QuietZones
		{
			get
			{
				return this.quietZones;
			}
		}

		/// <summary>
		/// Gets or sets the x-dimension of barcode.
		/// </summary>
		public double XDimension
		{
			get
			{
				return this.xDimension;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(31310), FileCollection.DetachQueue(31331));
				}

				this.xDimension = value;
			}
		}

		/// <summary>
		/// Gets or sets the size (in points) of barcode vertical stripes.
		/// </summary>
		public virtual double YDimension
		{
			get
			{
				return this.yDimension;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(31428), FileCollection.DetachQueue(31449));
				}

				this.yDimension = value;
			}
		}
		/// <summary>
		/// Initializes barcode.
		/// </summary>
		protected virtual void Initialize()
		{

		}

		/// <summary>
		/// Get actual width of the barcode.
		/// </summary>
		/// <returns>The width of the barcode.</returns>
		protected virtual double GetActualWidth()
		{
			return 0;
		}

		/// <summary>
		/// Get actual height of the barcode.
		/// </summary>
		/// <returns>The height of the barcode.</returns>
		protected virtual double GetActualHeight()
		{
			return 0;
		}

		/// <summary>
		/// Validate source data.
		/// </summary>
		/// <param name="rawData">Data to validate.</param>
		/// <returns>True if the data is valid.</returns>
		protected internal virtual bool ValidateData(string rawData)
		{
			return true;
		}

		/// <summary>
		/// Render barcode
		/// </summary>
		protected internal virtual void Render()
		{

		}

		/// <summary>
		/// The base class draws nothing and returns zero width.
		/// </summary>
		internal virtual double RenderSymbol(char symbol, double left, double top, double width, double height)
		{
			return 0.0;
		}

		/// <summary>
		/// Render bars based on source array
		/// </summary>
		/// <param name="bars">array of bar width.</param>
		/// <param name="left">Left position of the first bar.</param>
		/// <param name="top">Top position of the bars.</param>
		/// <param name="barWidth">Width of a single module.</param>
		/// <param name="barHeight">Height of the bars.</param>
		/// <param name="evenIsBar">Whether the first item of the array is a bar.</param>
		/// <returns>The total width of the rendered bars.</returns>
		protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
		{
			double origin = left;

			// The entries alternate between bar and space; only the bar entries are filled, though
			// every entry advances the position.
			bool evenIsBarUpdateable = evenIsBar;
			for (int j = 0; j < bars.Length; j++)
			{
				if (evenIsBarUpdateable)
				{
					renderer.FillRectangle(left, top, bars[j] * barWidth, barHeight, barColor);
				}

				left += bars[j] * barWidth;

				evenIsBarUpdateable = !evenIsBarUpdateable;
			}

			// Returns the advance, which is the sum of all entries times barWidth.
			return left - origin;
		}
		/// <summary>
		/// Creates the array of bar widths from a bit code.
		/// </summary>
		/// <param name="bitCode">Bit code of the symbol.</param>
		/// <param name="bitCount">Number of bits in the code.</param>
		/// <param name="barCount">Number of bars and spaces.</param>
		/// <param name="stopBarWidth">Width of the closing bar, or 0 for none.</param>
		/// <returns>The array of bar widths.</returns>
		protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
		{
			// Fills the array from the end, because the lowest bits of bitCode describe the
			// rightmost elements.
			byte[] bars = new byte[stopBarWidth > 0 ? barCount + 1 : barCount];

			int barIndex = bars.Length - 1;
			if (stopBarWidth > 0)
			{
				bars[barIndex] = stopBarWidth;
				barIndex--;
			}

			byte width = 0;
			// A run continues while each bit matches the previous one; a change closes the run.
			// Example: bitCode 0b1101 with 4 bits gives widths {2,1,1}.
			int thetype = bitCode & 1;
			for (int i = 0; i < bitCount; i++)
			{
				int temp = (bitCode >> i) & 1;
				if (temp == thetype)
				{
					width++;
				}
				else
				{
					bars[barIndex] = width;
					barIndex--;
					width = 1;
				}

				thetype = temp;

			}

			// Writes the last open run, which holds the highest bits. barCount must equal the
			// number of runs, or leading slots stay zero or the index goes negative.
			bars[barIndex] = width;

			return bars;
		}
	}
}
