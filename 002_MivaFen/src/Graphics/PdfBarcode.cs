/*
 * Base for barcodes: it holds the colors, the position, the quiet zones, the module width
 * (xDimension), the bar height (yDimension) and the renderer that draws bars and text. Width and
 * Height are recomputed on every read through the virtual GetActualWidth and GetActualHeight. The
 * Data setter rejects any value that the virtual ValidateData refuses. Subclasses override Render
 * and RenderSymbol, while RenderBars and GetBarsArray are shared helpers that turn a bit code into
 * run lengths and draw them.
 */
using MivaFen.Core.Exceptions;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	public abstract class PdfBarcode
	{
		public PdfBarcode() 
		{
			// Defaults are a white background with black bars and text.
			backgroundColor = new PdfRgbColor((byte)255, (byte)255, (byte)255);
			barColor = new PdfRgbColor((byte)0, (byte)0, (byte)0);
			textColor = new PdfRgbColor((byte)0, (byte)0, (byte)0);
			renderer = new BarcodeRenderer();
			xDimension = 0.864;
			yDimension = 50;

			quietZones = new PdfBarcodeQuietZones();
				
			// Quiet zones are in modules; subclasses multiply them by xDimension.
			quietZones.Left = quietZones.Right = quietZones.Top = quietZones.Bottom = 3;
		}

		/// <summary>
		/// Does all drawing; Graphics forwards to its PdfGraphics.
		/// </summary>
		internal BarcodeRenderer renderer;

		internal PdfGraphics Graphics
		{
			get
			{
				return renderer.PdfGraphics;
			}
			set
			{
				renderer.PdfGraphics = value;
			}
		}

		/// <summary>
		/// left and top are the barcode's drawing position, to which Render adds quiet-zone
		/// offsets.
		/// </summary>
		protected double left;

		internal double LeftQuietZone
		{
			get
			{
				return quietZones.Left;
			}
		}

		internal double RightQuietZone
		{
			get
			{
				return quietZones.Right;
			}
		}

		internal double TopQuietZone
		{
			get
			{
				return quietZones.Top;
			}
		}

		internal double BottomQuietZone
		{
			get
			{
				return quietZones.Bottom;
			}
		}

		internal double Left 
		{ 
			get
			{
				return left;
			}
			set
			{
				left = value;
			}
		}

		internal double top;

		internal double Top 
		{ 
			get
			{
				return top;
			}
			set
			{
				top = value;
			}
		}

		public double Width
		{
			get
			{
				return GetActualWidth();
			}
		}

		public double Height
		{
			get
			{
				return GetActualHeight();
			}
		}

		protected PdfColor backgroundColor;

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

		protected PdfColor barColor;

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

		protected PdfColor textColor;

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

		protected string data;

		public string Data
		{
			get
			{
				return data;
			}
			set
			{
				// On failure it throws and the previous data is kept.
				if (!ValidateData(value))
				{
					throw new System.ArgumentOutOfRangeException("Data", "Unsupported characters in barcode data or invalid data length.");
				}

				data = value;
			}
		}

		private PdfBarcodeQuietZones quietZones;

		public PdfBarcodeQuietZones QuietZones
		{
			get
			{
				return quietZones;
			}
		}
		
		/// <summary>
		/// The base accepts any value, null included.
		/// </summary>
		protected internal virtual bool ValidateData(string rawData)
		{
			return true;
		}

		protected double xDimension;

		public double XDimension
		{
			get
			{
				return xDimension;
			}
			set
			{
				// Zero or negative module widths are rejected.
				if (value <= 0)
				{
					throw new System.ArgumentOutOfRangeException("XDimension", "XDimension cannot be less than or equal to zero.");
				}

				xDimension = value;
			}
		}

		protected double yDimension;

		public virtual double YDimension
		{
			get
			{
				return yDimension;
			}
			set
			{
				if (value <= 0)
				{
					throw new System.ArgumentOutOfRangeException("YDimension", "YDimension cannot be less than or equal to zero.");
				}

				yDimension = value;
			}
		}

		protected virtual void Initialize()
		{
		}

		protected virtual double GetActualWidth()
		{
			return 0;
		}

		protected virtual double GetActualHeight()
		{
			return 0;
		}

		protected internal virtual void Render()
		{
		}

		/// <summary>
		/// Run lengths alternate bar and space, starting with a bar when evenIsBar is true.
		/// Example: bars {2, 1, 3}, barWidth 0.5, evenIsBar true draws 1.0 wide, skips 0.5, draws
		/// 1.5 and returns 3.0.
		/// </summary>
		protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
		{
			double actualLeft = left;
			bool isBar = evenIsBar;

			for (int i = 0; i < bars.Length; i++)
			{
				if (isBar)
				{
					renderer.DrawBar(left, top, bars[i] * barWidth, barHeight, barColor);
				}

				left += bars[i] * barWidth;
				isBar = !isBar;
			}

			return (left - actualLeft);
		}

		/// <summary>
		/// Splits the low bitCount bits into runs of equal bits, scanning from bit 0 upward but
		/// filling the array from its end, so the array reads from the highest bit down; a nonzero
		/// stopBarWidth takes the last slot. Example: bitCode 6 (0110), bitCount 4, barCount 3, no
		/// stop bar gives {1, 2, 1}. barCount must cover the number of runs or the index goes
		/// negative; extra entries stay 0 at the front.
		/// </summary>
		protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
		{
			byte[] tmpbars = new byte[(stopBarWidth > 0 ? barCount + 1 : barCount)];
			int barIndex = tmpbars.Length - 1;

			if (stopBarWidth > 0)
			{
				tmpbars[barIndex] = stopBarWidth;
				barIndex--;
			}

			byte counter = 0;
			int currentBit = (int)(bitCode & 1);

            for (int i = 0; i < bitCount; i++)
			{
				int bit = (bitCode >> i) & 1;

				if (bit == currentBit)
				{
					counter++;
				}
				else 
				{
					tmpbars[barIndex] = counter;
					barIndex--;
					counter = 1;
				}

				currentBit = bit;
			}

			tmpbars[barIndex] = counter;

			return tmpbars;
		}

		/// <summary>
		/// The base draws nothing and reports zero width.
		/// </summary>
		internal virtual double RenderSymbol(char symbol, double symbolLeft, double top, double height, double barWidth)
		{
			return 0;
		}

	}

	public class PdfBarcodeException : PdfException
	{
		public PdfBarcodeException(string message) : base(message) { }
	}
}
