using MivaFen.Core.Exceptions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an abstract barcode.
    /// </summary>
    public abstract class PdfBarcode
    {
        /// <summary>
        /// The helper that performs the barcode drawing operations.
        /// </summary>
        internal MivaFen.Mono.ClientQueue cancelInitialized;

        /// <summary>
        /// The barcode left.
        /// </summary>
        protected double left;

        /// <summary>
        /// The barcode top.
        /// </summary>
        internal double idDisposed;

        /// <summary>
        /// The barcode background color.
        /// </summary>
        protected PdfColor backgroundColor;

        /// <summary>
        /// The barcode bar color.
        /// </summary>
        protected PdfColor barColor;

        /// <summary>
        /// The barcode text color.
        /// </summary>
        protected PdfColor textColor;

        /// <summary>
        /// The barcode data.
        /// </summary>
        protected string data;

        private PdfBarcodeQuietZones quietZones;

        /// <summary>
        /// The barcode X dimension.
        /// </summary>
        protected double xDimension;

        /// <summary>
        /// The barcode Y dimension.
        /// </summary>
        protected double yDimension;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBarcode"/> class.
        /// </summary>
        public PdfBarcode()
        {
            // Defaults are a white background with black bars and text.
            backgroundColor = new PdfRgbColor((byte)255, (byte)255, (byte)255);
            barColor = new PdfRgbColor((byte)0, (byte)0, (byte)0);
            textColor = new PdfRgbColor((byte)0, (byte)0, (byte)0);

            cancelInitialized = new MivaFen.Mono.ClientQueue();

            // Default module width is 0.864 points.
            xDimension = 0.864;
            yDimension = 50;

            quietZones = new PdfBarcodeQuietZones();
            // Quiet zones default to three units each; subclasses may override them in Initialize.
            quietZones.Left = quietZones.Right = quietZones.Top = quietZones.Bottom = 3;
        }

#pragma warning disable 1591 // Disable "missing XML Comment" warning
        internal PdfGraphics ClearReference
        {
            get { return cancelInitialized.CloneDirectory; }
            set { cancelInitialized.CloneDirectory = value; }
        }

        internal double DetachView
        {
            get { return quietZones.Left; }
        }

        internal double ConnectDrive
        {
            get { return quietZones.Right; }
        }

        internal double UncheckMenu
        {
            get { return quietZones.Top; }
        }

        internal double GenerateEditor
        {
            get { return quietZones.Bottom; }
        }

        internal double LoadSymbol
        {
            get { return left; }
            set { left = value; }
        }

        internal double BatchBuildActivity
        {
            get { return idDisposed; }
            set { idDisposed = value; }
        }

#pragma warning restore 1591 // Restore "missing XML Comment" warning

        /// <summary>
        /// Gets barcode width, including quiet zones.
        /// </summary>
        public double Width
        {
            get { return GetActualWidth(); }
        }

        /// <summary>
        /// Gets barcode height, including quiet zones.
        /// </summary>
        public double Height
        {
            get { return GetActualHeight(); }
        }

        /// <summary>
        /// Gets or sets background color.
        /// </summary>
        /// <value>
        /// The background color.
        /// </value>
        /// <remarks>
        /// Default value is white. Use <c>null</c> for transparent background.
        /// </remarks>
        public PdfColor BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets bar color.
        /// </summary>
        /// <value>
        /// The bar color.
        /// </value>
        /// <remarks>
        /// The default value is black.
        /// </remarks>
        public PdfColor BarColor
        {
            get { return barColor; }
            set { barColor = value; }
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        /// <value>
        /// The text color.
        /// </value>
        /// <remarks>
        /// The default value is black.
        /// </remarks>
        public PdfColor TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        /// <summary>
        /// Gets or sets the barcode data. If the value is not valid barcode data, ArgumentOutOfRangeException is thrown.
        /// </summary>
        /// <value>
        /// The barcode data.
        /// </value>
        public string Data
        {
            get { return data; }
            set
            {
                // Data is stored only after subclass validation passes, so an invalid value leaves
                // the old data unchanged.
                if (!ValidateData(value))
                {
                    throw new System.ArgumentOutOfRangeException(MivaFen.Mono.ClientSettings.CloneDirectory(134), MivaFen.Mono.ClientSettings.CloneDirectory(
31054));
                }
                data = value;
            }
        }

        /// <summary>
        /// Gets the quiet zones.
        /// </summary>
        /// <value>
        /// The quiet zones.
        /// </value>
        public PdfBarcodeQuietZones QuietZones
        {
            get { return quietZones; }
        }

        /// <summary>
        /// Gets or sets the X dimension. Throws ArgumentOutOfRangeException if X dimension is not greater than zero. 1 point (typographic) = 1/72 inch = 1/12 pica = 0.35mm = 0.0139 inch.
        /// </summary>
        /// <value>
        /// The X dimension.
        /// </value>
        public double XDimension
        {
            get { return xDimension; }
            set
            {
                // Zero and negative values are rejected, since all geometry is scaled by this
                // value.
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(MivaFen.Mono.ClientSettings.CloneDirectory(31179), MivaFen.Mono.ClientSettings.CloneDirectory(
31200));
                }
                xDimension = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y Dimension of barcode. Throws ArgumentOutOfRangeException if Y dimension is not greater than zero. 1 point (typographic) = 1/72 inch = 1/12 pica = 0.35mm = 0.0139 inch.
        /// </summary>
        /// <value>
        /// The Y dimension.
        /// </value>
        public virtual double YDimension
        {
            get { return yDimension; }
            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(MivaFen.Mono.ClientSettings.CloneDirectory(31297),
MivaFen.Mono.ClientSettings.CloneDirectory(31318));
                }
                yDimension = value;
            }
        }

        #region Methods...

        /// <summary>
        /// Performs additional barcode initializations.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Gets barcode width, including quiet zones.
        /// </summary>
        /// <returns>barcode width</returns>
        protected virtual double GetActualWidth()
        {
            return 0;
        }

        /// <summary>
        /// Gets barcode height, including quiet zones.
        /// </summary>
        /// <returns>barcode height</returns>
        protected virtual double GetActualHeight()
        {
            return 0;
        }

        /// <summary>
        /// Validates barcode data.
        /// </summary>
        /// <param name="rawData">data to validate</param>
        /// <returns>whether data is valid</returns>
        protected internal virtual bool ValidateData(string rawData)
        {
            return true;
        }

        /// <summary>
        /// Renders barcode using low level Graphics methods.
        /// </summary>
        protected internal virtual void Render()
        {
        }

        /// <summary>
        /// Counts required X Dimension measure for barcode using desired X Dimension measure.
        /// </summary>
        /// <param name="symbol">symbol to count measure</param>
        /// <param name="availableWidth">available width for symbol barcode</param>
        /// <param name="availableHeight">available height for symbol barcode</param>
        /// <param name="xDimension">desired X Dimension measure</param>
        /// <param name="left">left coordinate to draw symbol</param>
        /// <returns>
        /// X Dimension measure, which would be used to draw symbol
        /// </returns>
        internal virtual double ChangeComponent(char symbol, double availableWidth, double availableHeight, double xDimension, double left)
        {
            return 0;
        }

        /// <summary>
        /// Renders bars based on widths sequence, wide is 1, narrow is 0.
        /// </summary>
        /// <param name="bars">The bar widths.</param>
        /// <param name="left">The left coordinate.</param>
        /// <param name="top">The top coordinate.</param>
        /// <param name="barWidth">Width of the bar.</param>
        /// <param name="barHeight">Height of the bar.</param>
        /// <param name="evenIsBar">if set to <c>true</c> even bars are black.</param>
        /// <returns>space between first and last bars</returns>
        protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
        {
            double xLeft = left;
            // Elements alternate between bar and space, starting from evenIsBar.
            bool barState = evenIsBar;
            for (int i = 0; i < bars.Length; ++i)
            {
                if (barState == true)
                    cancelInitialized.DeployDatabase(left, top, bars[i] * barWidth, barHeight, barColor);
                left += bars[i] * barWidth;
                barState = !barState;
            }

            // Returns the total advance, which covers both bars and spaces.
            return left - xLeft;
        }

        /// <summary>
        /// Extracts bits from the code.
        /// </summary>
        /// <param name="bitCode">value representing bit width pattern</param>
        /// <param name="bitCount">number of bits in the pattern</param>
        /// <param name="barCount">number of bars to extract</param>
        /// <param name="stopBarWidth">use stop bar</param>
        /// <returns>interpreted bars array</returns>
        protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
        {
            // The stop bar takes an extra slot at the end when requested.
            byte[] bars = new byte[stopBarWidth > 0 ? barCount + 1 : barCount];
            // Bars are filled from the end, because bit 0, the least significant, is the rightmost
            // element.
            int barIndex = bars.Length - 1;
            if (stopBarWidth > 0)
            {
                bars[barIndex] = stopBarWidth;
                --barIndex;
            }

            byte d = 0;
            int bit = bitCode & 1;
            for (int i = 0; i < bitCount; ++i)
            {
                // Runs of equal bits become one element; for example, bits 0011 read from bit 0
                // give runs of 2 and 2.
                int next_bit = ((bitCode >> i) & 1);
                if (next_bit == bit)
                {
                    d++;
                }
                else
                {
                    bars[barIndex] = d;
                    --barIndex;
                    d = 1;
                }
                bit = next_bit;
            }
            // Writes the last run; barCount must match the number of runs or the index goes out of
            // range.
            bars[barIndex] = d;

            return bars;
        }

        #endregion Methods...
    }
}
