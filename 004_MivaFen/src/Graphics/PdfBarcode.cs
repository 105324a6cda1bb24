/*
 * Abstract base for barcodes drawn into a PdfGraphics target, holding the colors, data, quiet
 * zones and module sizes shared by every barcode type, while subclasses supply width, height,
 * validation and Render. Drawing goes through the RegistryManager in cancelInstance, whose
 * graphics target is set via PrintDevice and must be assigned before RenderBars runs. GetBarsArray
 * turns a bit pattern into run widths, and RenderBars lays those runs out left to right, filling
 * alternate runs with barColor.
 */
using System;
using MivaFen.Core.Exceptions;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    public abstract class PdfBarcode
    {
        /// <summary>
        /// Holds the graphics target; every bar fill in RenderBars goes through it.
        /// </summary>
        internal RegistryManager cancelInstance;

        protected double left;
        internal double currentAddress;

        protected PdfColor backgroundColor;
        protected PdfColor barColor;
        protected PdfColor textColor;

        protected string data;

        /// <summary>
        /// Quiet zone margins, 3 on each side by default.
        /// </summary>
        private PdfBarcodeQuietZones element;

        protected double xDimension;
        protected double yDimension;

        /// <summary>
        /// Defaults: white background, black bars and text, a 0.864 module width and a bar height
        /// of 50.
        /// </summary>
        public PdfBarcode()
        {
            backgroundColor = new PdfRgbColor(0xFF, 0xFF, 0xFF);
            barColor = new PdfRgbColor(0x00, 0x00, 0x00);
            textColor = new PdfRgbColor(0x00, 0x00, 0x00);

            cancelInstance = new RegistryManager();

            xDimension = 0.864;
            yDimension = 50;

            element = new PdfBarcodeQuietZones();
            element.Right = element.Left = element.Top = element.Bottom = 3;
        }

        internal PdfGraphics PrintDevice
        {
            get { return cancelInstance.OpenNode; }
            set { cancelInstance.OpenNode = value; }
        }

        internal double InsertOutline
        {
            get { return element.Left; }
        }

        internal double EnableFile
        {
            get { return element.Right; }
        }

        internal double RemoveCommand
        {
            get { return element.Top; }
        }

        internal double PublishAction
        {
            get { return element.Bottom; }
        }

        internal double CleanEmulator
        {
            get { return left; }
            set { left = value; }
        }

        internal double CleanProject
        {
            get { return currentAddress; }
            set { currentAddress = value; }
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

        public PdfColor BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public PdfColor BarColor
        {
            get { return barColor; }
            set { barColor = value; }
        }

        public PdfColor TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        /// <summary>
        /// Throws when the subclass's ValidateData returns false, leaving the previous data
        /// unchanged.
        /// </summary>
        public string Data
        {
            get { return data; }
            set
            {
                if (!ValidateData(value))
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(134), FunctionResolver.OpenNode(31185));
                }

                data = value;
            }
        }

        public PdfBarcodeQuietZones QuietZones
        {
            get { return element; }
        }

        /// <summary>
        /// Zero or negative widths throw and keep the old value; YDimension follows the same rule.
        /// </summary>
        public double XDimension
        {
            get { return xDimension; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(31310), FunctionResolver.OpenNode(31331));
                }

                xDimension = value;
            }
        }

        public virtual double YDimension
        {
            get { return yDimension; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(31428), FunctionResolver.OpenNode(31449));
                }

                yDimension = value;
            }
        }

        protected virtual void Initialize() { }

        /// <summary>
        /// Both return 0 here, so Width and Height stay 0 unless a subclass overrides them.
        /// </summary>
        protected virtual double GetActualWidth()
        {
            return 0;
        }

        protected virtual double GetActualHeight()
        {
            return 0;
        }


        protected internal virtual bool ValidateData(string rawData)
        {
            return true;
        }

        protected internal virtual void Render()
        {
        }

        internal virtual double EnableImage(Char updateSum, double xPosition, double yPosition, double width, double height)
        {
            return 0;
        }

        /// <summary>
        /// Walks run widths in modules, drawing every other run as a bar and skipping the rest, and
        /// returns the total width advanced. Example: bars {2,1,3}, barWidth 0.5 and evenIsBar true
        /// draw 1.0 wide at left, skip 0.5, draw 1.5 wide at left+1.5 and return 3.0.
        /// </summary>
        protected internal double RenderBars(Byte[] bars, double left, double top, double barWidth, double barHeight, bool evenIsBar)
        {
            double leftBackup = left;

            bool isBar = evenIsBar;

            for (int i = 0; i < bars.Length; i++)
            {
                if (isBar)
                {
                    cancelInstance.OrderMenuItem(left, top, bars[i] * barWidth, barHeight, barColor);
                }

                // Spaces advance left too, so the next bar lands after the gap; a zero run moves
                // nothing and draws nothing.
                left += bars[i] * barWidth;
                isBar = !isBar;
            }

            return left - leftBackup;
        }

        /// <summary>
        /// Run-length encodes the low bitCount bits of bitCode from the least significant bit
        /// upward, filling the array from its end; an optional stop run goes last. Example: bitCode
        /// 6 (0110), bitCount 4, barCount 3 and no stop give {1,2,1}. barCount must match the
        /// number of runs: fewer leaves zeros at the front, more throws IndexOutOfRangeException.
        /// </summary>
        protected internal byte[] GetBarsArray(int bitCode, Byte bitCount, int barCount, Byte stopBarWidth)
        {
            var tmpBars = new Byte[stopBarWidth > 0 ? barCount + 1 : barCount];

            int j = tmpBars.Length - 1;

            if (stopBarWidth > 0)
            {
                tmpBars[j] = stopBarWidth;
                j--;
            }

            byte curWidth = 0;

            // Seeding with bit 0 makes the first iteration extend a run instead of closing one.
            int prevBit = bitCode & 0x01;

            for (int i = 0; i < bitCount; i++)
            {
                int bit = ((bitCode >> i) & 0x01);

                if (bit == prevBit)
                {
                    curWidth++;
                }
                else
                {
                    tmpBars[j] = curWidth;
                    j--;
                    curWidth = 1;
                }

                prevBit = bit;
            }

            // The last run is still open after the loop and is written here.
            tmpBars[j] = curWidth;

            return tmpBars;
        }
    }

    public class PdfBarcodeException : PdfException
    {
        public PdfBarcodeException(string message)
            : base(message)
        {
                
        }
    }
}
