/*
 * Abstract base for the barcodes. It holds the data string, the colors, the module sizes, the
 * quiet zones and the drawing position, and owns a BarcodeRenderer through which every rectangle
 * is filled. Subclasses override the virtual hooks (Initialize, ValidateData, GetActualWidth,
 * GetActualHeight, Render, RenderSymbol). The Data setter and the Width and Height getters go
 * through these hooks, so the base defaults accept any data and report zero size. Graphics must be
 * set before Render, because fills draw on renderer.Current. GetBarsArray turns a bit pattern into
 * run widths, and RenderBars draws those runs as alternating bars and spaces.
 */
using System;
using MivaFen.Core.Exceptions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Base class for barcodes.
    /// </summary>
    public abstract class PdfBarcode
    {
        /// <summary>
        /// Shared drawing helper whose Current surface is read and written through Graphics; every
        /// fill and text call draws there, so it must be assigned before rendering.
        /// </summary>
        internal BarcodeRenderer renderer;

        /// <summary>
        /// Drawing origin in PDF units, set through Left and Top; quiet zones and bars are laid out
        /// from this point.
        /// </summary>
        protected double left;
        internal double top;
        protected PdfColor backgroundColor;
        protected PdfColor barColor;
        protected PdfColor textColor;
        protected string data;
        /// <summary>
        /// Quiet-zone sizes are multiplied by xDimension when laid out (see the USPS horizontal
        /// Render), so the default of 3 means three modules.
        /// </summary>
        PdfBarcodeQuietZones quietZones;
        protected double xDimension;
        protected double yDimension;

        #region - Constructors -

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfBarcode()
        {
            // Defaults are a white background, black bars and text, a 0.864 module width, a bar
            // height of 50 and a quiet zone of 3 on all four sides.
            backgroundColor = new PdfRgbColor(0xFF, 0xFF, 0xFF);
            barColor = new PdfRgbColor(0x00, 0x00, 0x00);
            textColor = new PdfRgbColor(0x00, 0x00, 0x00);
            this.renderer = new BarcodeRenderer();
            xDimension = 0.864;
            yDimension = 50;
            quietZones = new PdfBarcodeQuietZones();
            quietZones.Left = quietZones.Right = quietZones.Top = quietZones.Bottom = 3;
        }
        #endregion

        #region - Properties -
        /// <summary>
        /// For internal use.
        /// </summary>
        internal PdfGraphics Graphics
        {
            get
            {
                return renderer.Current;
            }
            set
            {
                renderer.Current = value;
            }
        }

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
            get { return left; }
            set { left = value; }
        }

        internal double Top
        {
            get { return top; }
            set { top = value; }
        }

        /// <summary>
        /// Gets actual barcode width based on properties.
        /// </summary>
        public double Width
        {
            get
            {
                // The base GetActualWidth returns 0, so a subclass that does not override it
                // reports an empty barcode.
                return GetActualWidth();
            }
        }

        /// <summary>
        /// Gets actual barcode height based on properties.
        /// </summary>
        public double Height
        {
            get
            {
                return GetActualHeight();
            }
        }

        /// <summary>
        /// Gets or sets a barcode background color.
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
        /// Gets or sets a barcode's bars color.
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
        /// Gets or sets the color of the barcode text.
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
        /// Gets or sets barcode data.
        /// </summary>
        public string Data
        {
            get { return data; }
            set
            {
                // ValidateData is virtual, so subclass rules such as the UPC-E first-digit check
                // run here. A failure throws before assignment, so the previous data is kept.
                if (ValidateData(value) == false)
                {
                    throw new ArgumentOutOfRangeException("value", "Data is not valid.");
                }

                data = value;
            }
        }

        /// <summary>
        /// Gets barcode quiet zone sizes.
        /// </summary>
        public PdfBarcodeQuietZones QuietZones
        {
            get
            {
                return quietZones;
            }
        }

        /// <summary>
        /// Gets or sets images smallest width element.
        /// </summary>
        public double XDimension
        {
            get
            {
                return xDimension;
            }
            set
            {
                // Zero and negative sizes are rejected, here and in YDimension.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value", "XDimension cannot be less than or equals to zero.");
                }

                xDimension = value;
            }
        }

        /// <summary>
        /// Gets or sets barcode height in PDF units.
        /// </summary>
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
                    throw new ArgumentOutOfRangeException("value", "YDimension cannot be less than or equals to zero.");
                }

                yDimension = value;
            }
        }
        #endregion

        #region - Methods -

        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Gets actual width.
        /// </summary>
        protected virtual double GetActualWidth()
        {
            return 0;
        }

        /// <summary>
        /// Gets actual height.
        /// </summary>
        protected virtual double GetActualHeight()
        {
            return 0;
        }

        /// <summary>
        /// Validates rawData.
        /// </summary>
        protected internal virtual bool ValidateData(string rawData)
        {
            // The base rule accepts every string, null included.
            return true;
        }

        /// <summary>
        /// For internal use - Renders barcode.
        /// </summary>
        protected internal virtual void Render()
        {

        }

        internal virtual double RenderSymbol(char symbol, double yDim, double actualWidth, double height, double stopWidth)
        {
            return 0;
        }

        /// <summary>
        /// For internal use - Renders barcode bars.
        /// </summary>
        protected internal double RenderBars(byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
        {
            // Walks the run widths and alternates bar and space, starting with a bar when
            // evenIsBar is true. Only bars are filled, but every run moves the cursor. Example:
            // bars {2,1,3} with barWidth 0.5 fills 1.0 at left, skips 0.5, fills 1.5 from left+1.5
            // and returns 3.0.
            double startPos = left;
            bool evenBar = evenIsBar;

            for (int i = 0; i < bars.Length; i++)
            {
                if (evenBar)
                {
                    renderer.Fill(left, top, bars[i] * barWidth, barHeight, barColor);
                }

                left = left + bars[i] * barWidth;
                evenBar = !evenBar;
            }

            return left - startPos;
        }

        /// <summary>
        /// Splits the low bitCount bits of bitCode into runs of equal bits and stores their lengths
        /// from the end backwards, so the run holding the highest bit comes first. A non-zero
        /// stopBarWidth adds one final entry. Example: bitCode 6 (0110), 4 bits, barCount 3 and no
        /// stop bar give {1,2,1}. barCount must cover every run; unused leading slots stay 0, and
        /// Fill skips them.
        /// </summary>
        protected internal byte[] GetBarsArray(int bitCode, byte bitCount, int barCount, byte stopBarWidth)
        {
            byte[] bars = new byte[stopBarWidth > 0 ? barCount + 1 : barCount];
            int index = bars.Length - 1;

            if (stopBarWidth > 0)
            {
                bars[index] = stopBarWidth;
                index--;
            }

            byte currentWidth = 0;
            // Seeded with the lowest bit so that the first pass extends a run instead of closing
            // an empty one.
            int prevBit = bitCode & 0x01;

            for (int i = 0; i < bitCount; i++)
            {
                int bit = (bitCode >> i) & 0x01;

                if (bit == prevBit)
                {
                    currentWidth++;
                }
                else
                {
                    bars[index] = currentWidth;
                    index--;
                    currentWidth = 1;
                }

                prevBit = bit;
            }

            // A run is stored only when the bit changes, so the last run is written here.
            bars[index] = currentWidth;

            return bars;
        }
        #endregion
    }
}
