using System;
using MivaFen.Core.Exceptions;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a generic barcode object that can be added to a PDF document. This is an abstract class.
    /// </summary>
    public abstract class PdfBarcode
    {
        /// <summary>
        /// Receives every rectangle and text draw issued while rendering; TargetGraphics passes
        /// straight through to it.
        /// </summary>
        internal CommandInvoker graphicsEmulator;

        protected double left;

        internal double top;

        protected PdfColor backgroundColor;

        protected PdfColor barColor;

        protected PdfColor textColor;

        protected string data;

        private PdfBarcodeQuietZones quietZones;

        protected double xDimension;

        protected double yDimension;

        public PdfBarcode() : base()
        {
            // Defaults are a white background with black bars and black text.
            backgroundColor = new PdfRgbColor(255, 255, 255);
            barColor = new PdfRgbColor(0, 0, 0);
            textColor = new PdfRgbColor(0, 0, 0);
            graphicsEmulator = new CommandInvoker();
            xDimension = 0.864;
            yDimension = 50;

            quietZones = new PdfBarcodeQuietZones();
            // Quiet zones are held in units of the X dimension, not points: the layout code
            // multiplies them by xDimension.
            quietZones.Left = quietZones.Right = quietZones.Top = quietZones.Bottom = 3;
        }

        /// <summary>
        /// Gets or sets the graphics the barcode is drawn on.
        /// </summary>
        internal PdfGraphics TargetGraphics
        {
            get { return graphicsEmulator.BatchBuildMethod; }
            set { graphicsEmulator.BatchBuildMethod = value; }
        }

        internal double LeftQuietZone
        {
            get { return quietZones.Left; }
        }

        internal double RightQuietZone
        {
            get { return quietZones.Right; }
        }

        internal double TopQuietZone
        {
            get { return quietZones.Top; }
        }

        internal double BottomQuietZone
        {
            get { return quietZones.Bottom; }
        }

        internal double Left
        {
            get { return left; }
            set { left = value; }
        }

        internal double Top
        {
            get { return top; }
            set { top = value; }
        }

        /// <summary>
        /// Gets the actual width that a drawn barcode will have on a document page.
        /// </summary>
        public double Width { get { return GetActualWidth(); } }

        /// <summary>
        /// Gets the actual height that a drawn barcode will have on a document page.
        /// </summary>
        public double Height { get { return GetActualHeight(); } }

        /// <summary>
        /// Gets or sets the background color of a barcode.
        /// </summary>
        public PdfColor BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets the bar color of a barcode.
        /// </summary>
        public PdfColor BarColor
        {
            get { return barColor; }
            set { barColor = value; }
        }

        /// <summary>
        /// Gets or sets the text color of a barcode.
        /// </summary>
        public PdfColor TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        /// <summary>
        /// Gets or sets the barcode data.
        /// </summary>
        public string Data
        {
            get { return data; }
            set
            {
                // Validation runs before assignment, so a rejected value leaves the previous data
                // in place.
                if (ValidateData(value) == false)
                    throw new ArgumentOutOfRangeException("Data", "The data provided is improperly formatted for the barcode type.");

                data = value;
            }
        }

        public PdfBarcodeQuietZones QuietZones
        {
            get { return quietZones; }
        }

        /// <summary>
        /// Gets or sets the width of the smallest element renderred in a barcode in points. The default value is 0.864 points.
        /// </summary>
        public double XDimension
        {
            get { return xDimension; }
            set
            {
                // Zero or a negative value is rejected because every bar width, gap and quiet zone
                // is a multiple of this value.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("XDimension", "Value must be greater than zero.");
                }
                xDimension = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the barcode bars in points. The default value is 50 points.
        /// </summary>
        public virtual double YDimension
        {
            get { return yDimension; }
            set
            {
                // Zero or a negative value is rejected here; subclasses that override the property
                // must enforce it themselves.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("YDimension", "Value must be greater than zero.");
                }
                yDimension = value;
            }
        }

        /// <summary>
        /// Initializes the barcode.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Gets the width of the barcode.
        /// </summary>
        /// <returns>Barcode width.</returns>
        protected virtual double GetActualWidth()
        {
            // The base barcode has no size; subclasses supply the real measurement.
            return 0;
        }

        /// <summary>
        /// Gets the height of the barcode.
        /// </summary>
        /// <returns>Barcode height.</returns>
        protected virtual double GetActualHeight()
        {
            return 0;
        }

        /// <summary>
        /// Verifies whether the barcode data is properly formatted for the barcode type.
        /// </summary>
        /// <param name="rawData">Input barcode data.</param>
        /// <returns>boolean</returns>
        protected internal virtual bool ValidateData(string rawData)
        {
            // The base type accepts any data; subclasses narrow this check.
            return true;
        }

        protected internal virtual void Render()
        {
        }

        internal virtual double RenderSymbol(char symbol, double x, double y, double height, double barWidth)
        {
            // Returns the width consumed by the symbol; the base type draws nothing.
            return 0;
        }

        /// <summary>
        /// Renders barcode bars.
        /// </summary>
        /// <param name="bars">Array of bars.</param>
        /// <param name="left">Left position from current graphic state position.</param>
        /// <param name="top">Top position from current graphic state position.</param>
        /// <param name="barWidth">Bar width.</param>
        /// <param name="barHeight">Bar height.</param>
        /// <param name="evenIsBar">A value indicating whether the even indexed object in the bar array are represented as bars, or spaces.</param>
        /// <returns>Width of rendered bars.</returns>
        protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
        {
            double x = left;
            // The bar/space role flips after every element, so elements alternate starting with
            // the kind chosen by evenIsBar.
            bool isBar = evenIsBar;
            for (int i = 0; i < bars.Length; i++)
            {
                if (isBar)
                {
                    // Only bars are drawn; a space just advances the position, leaving the
                    // background showing.
                    graphicsEmulator.AttachEmulator(left, top, (double)bars[i] * barWidth, barHeight, barColor);
                }

                left += bars[i] * barWidth;

                isBar = !isBar;
            }

            // Returns the total advance. For bars {1,2,1} at width 0.5 this is 2.0, including any
            // trailing space.
            return left - x;
        }

        /// <summary>
        /// Gets the bar width array from the bar code.
        /// </summary>
        /// <param name="bitCode">Source bit array containing relative bar widths.</param>
        /// <param name="bitCount">Bit count of the bit code.</param>
        /// <param name="barCount">Number of bars in the barcode.</param>
        /// <param name="stopBarWidth">Width of the stop bar if applicable.</param>
        /// <returns>Bar array.</returns>
        protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
        {
            // One extra slot is reserved at the end for the stop bar when stopBarWidth is
            // non-zero.
            byte[] bars = new byte[stopBarWidth > 0 ? barCount + 1 : barCount];
            // The array is filled from the end backwards because the code is read from its least
            // significant bit upward.
            int bitsIndex = bars.Length - 1;

            if (stopBarWidth > 0)
            {
                bars[bitsIndex] = stopBarWidth;

                bitsIndex--;
            }

            byte count = 0;

            // Runs of equal bits become one element whose width is the run length. For example,
            // 0b0011 with 4 bits gives {2,2}.
            int bit = bitCode & 1;

            for (int i = 0; i < bitCount; i++)
            {
                int tempBit = (bitCode >> i) & 1;

                if (tempBit == bit)
                {
                    count++;
                }
                else
                {
                    bars[bitsIndex] = count;
                    bitsIndex--;
                    count = 1;
                }

                bit = tempBit;
            }

            // The last run is never closed inside the loop, so it is stored here.
            bars[bitsIndex] = count;

            return bars;
        }
    }
}
