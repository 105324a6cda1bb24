namespace MivaFen.Graphics
{
    using System;
    using MivaFen.Win;

    /// <summary>
    /// Represents barcode.
    /// </summary>
    public abstract class PdfBarcode
    {
        internal MethodTable urlHeader;
        private PdfBarcodeQuietZones quietZones;

        /// <summary>
        /// left
        /// </summary>
        protected double left;

        /// <summary>
        /// childKeywords
        /// </summary>
        internal double childKeywords;

        /// <summary>
        /// Background color.
        /// </summary>
        protected PdfColor backgroundColor;

        /// <summary>
        /// Bar color.
        /// </summary>
        protected PdfColor barColor;

        /// <summary>
        /// text color.
        /// </summary>
        protected PdfColor textColor;

        /// <summary>
        /// Barcode data.
        /// </summary>
        protected string data;

        /// <summary>
        /// X dimension (dimension of the thinnest bar).
        /// </summary>
        protected double xDimension;

        /// <summary>
        /// Y dimension.
        /// </summary>
        protected double yDimension;

        /// <summary>
        /// Initializes a new instance of the PdfBarcode class.
        /// </summary>
        public PdfBarcode()
        {
            // defaults..
            this.backgroundColor = new PdfRgbColor(255, 255, 255);
            this.barColor = new PdfRgbColor(0, 0, 0);
            this.textColor = new PdfRgbColor(0, 0, 0);
            this.urlHeader = new MethodTable();
            this.xDimension = 0.864; // ~ 0.0121 in
            this.yDimension = 50;
            this.quietZones = new PdfBarcodeQuietZones();
            // The chained assignment gives all four sides 3. Each side can still be changed on its
            // own through QuietZones.
            this.quietZones.Left = this.quietZones.Right = this.quietZones.Top = this.quietZones.Bottom = 3;
        }


        #region internal props

        internal PdfGraphics FreeOptions
        {
            get
            {
                return this.urlHeader.ConnectActivity;
            }

            set
            {
                this.urlHeader.ConnectActivity = value;
            }
        }

        /// <summary>
        /// The four quiet-zone getters read the quietZones object on every call, so later changes
        /// made through QuietZones show up here.
        /// </summary>
        internal double ExitAction
        {
            get
            {
                return this.quietZones.Left;
            }
        }

        internal double JoinFile
        {
            get
            {
                return this.quietZones.Right;
            }
        }

        internal double ToggleXmlFile
        {
            get
            {
                return this.quietZones.Top;
            }
        }

        internal double UnregisterFunction
        {
            get
            {
                return this.quietZones.Bottom;
            }
        }

        internal double ChangeCommand
        {
            get
            {
                return this.left;
            }

            set
            {
                this.left = value;
            }
        }

        internal double ViewNetwork
        {
            get
            {
                return this.childKeywords;
            }

            set
            {
                this.childKeywords = value;
            }
        }

        #endregion internal props

        #region public props

        /// <summary>
        /// Gets barcode width (actual, calculated).
        /// </summary>
        public double Width
        {
            get
            {
                // This is recomputed on every read. The base GetActualWidth returns 0 unless a
                // subclass overrides it, and Height works the same way.
                return this.GetActualWidth();
            }
        }

        /// <summary>
        /// Gets barcode height (actual, calculated).
        /// </summary>
        public double Height
        {
            get
            {
                return this.GetActualHeight();
            }
        }

        /// <summary>
        /// Gets or sets background color.
        /// </summary>
        public PdfColor BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }

            set
            {
                this.backgroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets bar color.
        /// </summary>
        public PdfColor BarColor
        {
            get
            {
                return this.barColor;
            }

            set
            {
                this.barColor = value;
            }
        }

        /// <summary>
        /// Gets or sets text color.
        /// </summary>
        public PdfColor TextColor
        {
            get
            {
                return this.textColor;
            }

            set
            {
                this.textColor = value;
            }
        }

        /// <summary>
        /// Gets or sets barcode string.
        /// </summary>
        public string Data
        {
            get
            {
                return this.data;
            }

            set
            {
                // Validation runs before assignment. A rejected value throws and leaves the
                // previous data in place. The base ValidateData accepts any string.
                if (!this.ValidateData(value))
                {
                    throw new ArgumentOutOfRangeException("Data", "Barcode value does not contain all allowed symbols.");
                }

                this.data = value;
            }
        }

        /// <summary>
        /// Gets quietZones object.
        /// </summary>
        public PdfBarcodeQuietZones QuietZones
        {
            get
            {
                return this.quietZones;
            }
        }

        /// <summary>
        /// Gets or sets X dimension (dimension of the thinnest bar).
        /// </summary>
        public double XDimension
        {
            get
            {
                return this.xDimension;
            }

            set
            {
                // Zero and negative values are rejected. The field keeps its old value when this
                // throws.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("XDimension", "x dimension must be greater then 0.");
                }

                this.xDimension = value;
            }
        }

        /// <summary>
        /// Gets or sets Y dimension.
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
                    throw new ArgumentOutOfRangeException("YDimension", "Y dimension must be greater then 0.");
                }

                this.yDimension = value;
            }
        }
        #endregion public props

        /// <summary>
        /// Initialize barcode.
        /// </summary>
        protected virtual void Initialize()
        {
            // this method will be overridden
        }

        /// <summary>
        /// Gets actual barcode width
        /// </summary>
        /// <returns>Actual barcode width</returns>
        protected virtual double GetActualWidth()
        {
            // this method will be overridden
            return 0;
        }

        /// <summary>
        /// Gets actual barcode heigth.
        /// </summary>
        /// <returns>Actual barcode heigth</returns>
        protected virtual double GetActualHeight()
        {
            // this method will be overridden
            return 0;
        }

        /// <summary>
        /// Verify if barcode string is valid.
        /// </summary>
        /// <param name="rawData">Barcode string</param>
        /// <returns>True if valid.</returns>
        protected internal virtual bool ValidateData(string rawData)
        {
            // this method will be overridden
            return true;
        }

        /// <summary>
        /// Renders barcode.
        /// </summary>
        protected internal virtual void Render()
        {
            // this method will be overridden
        }

        internal virtual double ExtractCommand(char symbol, double x, double y, double width, double height)
        {
            // this method will be overridden
            return 0;
        }

        /// <summary>
        /// Renders barcode array representation.
        /// </summary>
        /// <param name="bars">Barcode array representation</param>
        /// <param name="left">Left position</param>
        /// <param name="top">Top position</param>
        /// <param name="barWidth">Bar width</param>
        /// <param name="barHeight">Bar height</param>
        /// <param name="evenIsBar">If true then even pick is bar, if false then odd pick is bar.</param>
        /// <returns>Array width.</returns>
        protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
        {
            // Each entry in bars is a width in barWidth units, and entries alternate between bar
            // and space. For example, {1, 2, 1} with barWidth 0.5 and evenIsBar true draws a bar
            // 0.5 wide, skips 1.0, draws another bar 0.5 wide, and returns 2.0.
            double oldLeft = left;

            bool isBar = evenIsBar;

            for (int i = 0; i < bars.Length; i++)
            {
                if (isBar)
                {
                    // Only bars are painted, in barColor. Spaces are left unpainted.
                    this.urlHeader.OrderDockingPane(left, top, bars[i] * barWidth, barHeight, this.barColor);
                }

                // The position advances for spaces as well, so the returned width covers every
                // entry.
                left += bars[i] * barWidth;

                isBar = !isBar;
            }

            return left - oldLeft;
        }

        /// <summary>
        /// Creates bars array representation.
        /// </summary>
        /// <param name="bitCode">Bit code.</param>
        /// <param name="bitCount">Bit count.</param>
        /// <param name="barCount">Bar count.</param>
        /// <param name="stopBarWidth">Width of the stop bar in X dimension units. Can be 0 if array not contain stop bar.</param>
        /// <returns>Barcode array representation.</returns>
        protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
        {
            // One extra slot is added at the end for the stop bar when stopBarWidth is greater
            // than 0.
            byte[] result = new byte[stopBarWidth > 0 ? barCount + 1 : barCount];

            // The array is filled from the back. The lowest bit's run lands last, before any stop
            // bar, and the highest run lands at index 0.
            int pos = result.Length - 1;

            if (stopBarWidth > 0)
            {
                result[pos] = stopBarWidth;

                pos--;
            }

            byte count = 0;

            // Seeding with bit 0 makes the first iteration extend a run, so no zero-width entry is
            // emitted. Bits above bitCount are ignored, but zero bits inside bitCount still form a
            // run.
            int prevBit = bitCode & 0x01;

            for (int i = 0; i < bitCount; i++)
            {
                int currentBit = (bitCode >> i) & 0x01;

                if (currentBit == prevBit)
                {
                    count++;
                }
                else
                {
                    // barCount must equal the number of runs in the low bitCount bits. With more
                    // runs, pos drops below 0 and the write throws. With fewer runs, the leading
                    // entries stay 0.
                    result[pos] = count;

                    pos--;

                    count = 1;
                }

                prevBit = currentBit;
            }

            // The highest run is still open when the loop ends. For example, bitCode 0x1D with
            // bitCount 7 (binary 0011101) and barCount 4 gives {2, 3, 1, 1}.
            result[pos] = count;

            return result;
        }
    }
}
