#region USING DIRECTIVES
using System;

using MivaFen.Core.Exceptions;
using MivaFen.Core;
using MivaFen.Core.Primitives;
using MivaFen.Internal.Core;
using MivaFen.Internal.Core.Primitives;
using MivaFen.Internal.Core.Resources;
using MivaFen.Resources;
using MivaFen.Uwp;
#endregion

namespace MivaFen.Graphics
{
	///<summary>Represents abstract barcode object.</summary>
	public abstract class PdfBarcode
	{
		/// <summary>
		/// Holds the PDF graphics used for drawing; DrawingContext reads and writes it through
		/// UnregisterClient, and RenderBars draws each bar through it.
		/// </summary>
		private MemoryConverter _syncDrawingImage;
		///<summary>Gets drawing context.</summary>
		internal PdfGraphics DrawingContext
		{
			get
			{
				return _syncDrawingImage.UnregisterClient;
			}

			set
			{
				_syncDrawingImage.UnregisterClient = value;
			}
		}

		///<summary>Initializes a new instance of PdfBarcode class.</summary>
		public PdfBarcode()
		{
			// Defaults give a white background with black bars and text, so a barcode renders
			// without any colour being set.
			_backgroundColor = new PdfRgbColor(255, 255, 255);
			_barColor = new PdfRgbColor(0, 0, 0);
			_textColor = new PdfRgbColor(0, 0, 0);
			_syncDrawingImage = new MemoryConverter();
			// Default smallest bar width in points; the setter rejects zero or negative values,
			// but this default bypasses that check.
			_xDimension = 0.864;
			_yDimension = 50;
			_quietZones = new PdfBarcodeQuietZones();

			// this goes the same for all barcodes today
			_quietZones.Left = _quietZones.Right = _quietZones.Top = _quietZones.Bottom = 3;
		}

		#region PDF QUIET ZONES PROPERTIES
		internal double LeftZone
		{
			get
			{
				return _quietZones.Left;
			}
		}

		internal double RightZone
		{
			get
			{
				return _quietZones.Right;
			}
		}

		internal double TopZone
		{
			get
			{
				return _quietZones.Top;
			}
		}

		internal double BottomZone
		{
			get
			{
				return _quietZones.Bottom;
			}
		}
		#endregion

		#region PDF BARCODE PROPERTIES
		internal double _xTranslate;
		internal double DrawStartX
		{
			get
			{
				return _xTranslate;
			}

			set
			{
				_xTranslate = value;
			}
		}

		internal double _yTranslate;
		internal double DrawStartY
		{
			get
			{
				return _yTranslate;
			}

			set
			{
				_yTranslate = value;
			}
		}
		#endregion

		#region BARCODE PROPERTIES

		///<summary>Gets width of barcode.</summary>
		public double Width
		{
			get
			{
				return GetActualWidth();
			}
		}

		///<summary>Gets height of barcode.</summary>
		public double Height
		{
			get
			{
				return GetActualHeight();
			}
		}

		/// <summary>
		/// Gets or sets background color.
		/// </summary>
		public PdfColor BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}

			set
			{
				_backgroundColor = value;
			}
		}

		/// <summary>
		/// Gets or sets bar color.
		/// </summary>
		public PdfColor BarColor
		{
			get
			{
				return _barColor;
			}

			set
			{
				_barColor = value;
			}
		}

		/// <summary>
		/// Gets or sets text color.
		/// </summary>
		public PdfColor TextColor
		{
			get
			{
				return _textColor;
			}

			set
			{
				_textColor = value;
			}
		}

		/// <summary>
		/// Gets or sets encoded data.
		/// </summary>
		public string Data
		{
			get
			{
				return _data;
			}

			set
			{
				// Validation runs before assignment, so a rejected value leaves the previous data
				// in place. The base ValidateData accepts anything, including null.
				if (!ValidateData(value))
					throw new ArgumentOutOfRangeException("Data", "Unsupported characters in barcode data or invalid data length.");

				_data = value;
			}
		}

		/// <summary>
		/// Gets quiet zones.
		/// </summary>
		public PdfBarcodeQuietZones QuietZones
		{
			get
			{
				return _quietZones;
			}
		}

		/// <summary>
		/// Gets size of smallest bar in points. Default is 0.864 pt.
		/// </summary>
		public double XDimension
		{
			get
			{
				return _xDimension;
			}

			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("XDimension", "XDimension cannot be less than or equal to zero.");

				_xDimension = value;
			}
		}

		///<summary>Gets height of barcode.</summary>
		public virtual double YDimension
		{
			get
			{
				return _yDimension;
			}

			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("YDimension", "YDimension cannot be less than or equal to zero.");

				_yDimension = value;
			}
		}
		#endregion

		#region BARCODE PROTECTED FIELDS

		protected PdfColor _backgroundColor;
		protected PdfColor _barColor;
		protected PdfColor _textColor;

		protected string _data = null;
		private PdfBarcodeQuietZones _quietZones;

		protected double _xDimension;

		protected double _yDimension;

		#endregion

		#region BARCODE PROTECTED METHODS
		protected virtual void Initialize()
		{
		}

		/// <summary>
		/// The base returns 0, so Width stays 0 unless a derived barcode overrides this.
		/// </summary>
		protected virtual double GetActualWidth()
		{
			return 0;
		}

		protected virtual double GetActualHeight()
		{
			return 0;
		}

		/// <summary>Validates if specified data is valid for this barcode.</summary>
		/// <param name="rawData">Data to validate for this barcode.</param>
		/// <returns>True if data is valid.</returns>
		protected internal virtual bool ValidateData(string rawData)
		{
			return true;
		}

		/// <summary>Renders this barcode.</summary>
		protected internal virtual void Render()
		{
		}

		#endregion

		#region BARCODE INTERNAL METHODS

		internal virtual double RenderCharacter(char character, double left, double ratio, double middleGuardDigitWidth, double dataDigitWidth)
		{
			return 0;
		}

		// render bars for given bar array (array for even bars are true, for odd bars are false)
		protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
		{
			double startBarLeft = left;
			// The flag flips after every element, so drawn and skipped elements always alternate
			// whatever the widths are.
			bool drawBar = evenIsBar;

			for (int i = 0; i < bars.Length; i++)
			{
				if (drawBar)
					_syncDrawingImage.ToggleView(left, top, bars[i] * barWidth, barHeight, _barColor);

				left += bars[i] * barWidth;

				drawBar = !drawBar;
			}

			return left - startBarLeft;
		}

		/// <summary>Gets array of even and odd elements from integer using specified element width.</summary>
		/// <param name="bitCode">Integer bit code to use to determine what will be the value of elements.</param>
		/// <param name="bitCount">Length of bit code.</param>
		/// <param name="barCount">Number of bars to populate array from integer using specified element width.</param>
		/// <param name="stopBarWidth">Width of the stop bar appended at the end, or 0 for none.</param>
		/// <returns>Array of even and odd bits from specified integer.</returns>
		protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
		{
			// One extra slot is reserved only when a stop bar is requested; it always takes the
			// last position.
			byte[] bars = new byte[stopBarWidth > 0 ? barCount + 1 : barCount];

			// Runs are read from the least significant bit up and stored from the end backwards,
			// so the highest bits end up at index 0.
			int barPointer = bars.Length - 1; // start at the end

			if (stopBarWidth > 0)
			{
				bars[barPointer] = stopBarWidth;
				barPointer--;
			}

			// detect start value
			byte elementWidth = 0;
			// Seeding with bit 0 makes the first loop step extend the run instead of closing an
			// empty one.
			int currentPointerValue = bitCode & 1; // check if first is 0 or 1

			// loop through bit code
			for (int i = 0; i < bitCount; i++)
			{
				// Example: bitCode 0b0110, bitCount 4, barCount 3 reads bits 0,1,1,0 and gives
				// runs {1,2,1}. barCount must equal the number of runs, or an index goes out of
				// range or leading entries stay 0.
				int value = (bitCode >> i) & 1;

				// if this bit is same as previous, increase width
				if (value == currentPointerValue)
				{
					elementWidth++;
				}
				else
				{
					bars[barPointer] = elementWidth;
					barPointer--;

					elementWidth = 1; // reset width
				}

				currentPointerValue = value; // update last value
			}

			// The final run is never closed inside the loop, so it is written here. With bitCount
			// 0 this writes a width of 0.
			bars[barPointer] = elementWidth;

			return bars;
		}

		#endregion
	}

	/// <summary>Thrown if any barcode related exception occurs.</summary>
	public class PdfBarcodeException : PdfException
	{
		/// <summary>Initializes a new instance of PdfBarcodeException class.</summary>
		/// <param name="message">Specifies detailed description of the error.</param>
		public PdfBarcodeException(string message) : base(message)
		{
		}
	}
}
