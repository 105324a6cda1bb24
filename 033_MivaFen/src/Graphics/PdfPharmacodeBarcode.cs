using System.Text;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode with Pharmacode symbology.
    /// </summary>
    public class PdfPharmacodeBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Ratio of wide bar width to narrow bar width.
        /// </summary>
        protected double wideToNarrowRatio;

        /// <summary>
        /// Creates a new instance of PdfPharmacodeBarcode class.
        /// </summary>
        public PdfPharmacodeBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfPharmacodeBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfPharmacodeBarcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Gets or sets the ratio of wide bar colored space to narrow bar colored space. Default value is 3.
        /// What actually matters is the width distinction of the narrow and wide bars, not the exact values.
        /// </summary>
        public double WideToNarrowRatio
        {
            // The returned ratio is used by DisableDeployment to size wide bars.
            get
            {
                return wideToNarrowRatio;
            }
            set
            {
                wideToNarrowRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the gap which is not bar colored between two bars. Default value is 2.8.
        /// </summary>
        public new double IntercharacterSpaceSize
        {
            // This hides the base member so the gap stays in the same units as xDimension.
            get
            {
                return intercharacterGapSize;
            }
            set
            {
                intercharacterGapSize = value;
            }
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // Pharmacode has no start or stop character; '\0' means none is drawn.
            startSymbol = stopSymbol = '\0';//start and stop symbols are not used;
            // The default is a narrow bar of 1.44 units, a wide bar of three times that, and a gap
            // of 2.8 between bars.
            xDimension = 1.44f;
            wideToNarrowRatio = 3;
            intercharacterGapSize = 2.8f;

            allowedSymbols = "0123456789";

            // '0' means a wide bar and '1' a narrow bar; only the first width entry matters, as
            // DisableDeployment reads just element 0.
            filterEnabled['0'] = new PaneConverter('0', 0, new byte[] { 3 });//wide bar
            filterEnabled['1'] = new PaneConverter('1', 1, new byte[] { 1 });//narrow bar
        }

        /// <summary>
        /// Draws one bar at the running offset and returns how far that offset advances; bars are
        /// not drawn as elements with spaces in between.
        /// </summary>
        internal override double DisableDeployment(char versionID, double lastData, double colorInitialized, double reasonHeader, double currentData)
        {
            PaneConverter currentChar = filterEnabled[versionID];
            double result = lastData;
            // Drawing uses absolute coordinates, but the return value below is relative to the
            // offset passed in.
            lastData = left + lastData;

            if (currentChar.RegisterView[0] > 1)//wide bar
            {
                // Half the width reduction is added to the start and the full reduction is taken
                // off the width, so the bar shrinks equally on both sides.
                firstCancel.ToggleView(lastData + barWidthReduction / 2, colorInitialized, currentData * wideToNarrowRatio - barWidthReduction, reasonHeader, barColor);
                lastData += currentData * wideToNarrowRatio;
            }
            else
            {
                firstCancel.ToggleView(lastData + barWidthReduction / 2, colorInitialized, currentData - barWidthReduction, reasonHeader, barColor);
                lastData += currentData;
            }

            // The result is the width of this bar only; the caller adds the gap between bars.
            return lastData - left - result;
        }

        /// <summary>
        /// Gets data to encode. Base class method overwritten.
        /// </summary>
        /// <param name="originalData">Original barcode data.</param>
        /// <returns>Data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder sb = new StringBuilder();
            // int.Parse throws on non-numeric text; ValidateData keeps the value within 3 to
            // 131070.
            int input = int.Parse(originalData);

            // This is the Pharmacode base-2 scheme with no zero digit: an even value gives a wide
            // bar and (n-2)/2, an odd value gives a narrow bar and (n-1)/2. For example, 3 gives
            // "11" and 4 gives "00". Bars are added on the left, so the last one found is drawn
            // first.
            while (input != 0)
            {
                if (input % 2 == 0)
                {
                    sb.Insert(0, '0');
                    input = (input - 2) / 2;
                }
                else
                {
                    sb.Insert(0, '1');
                    input = (input - 1) / 2;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Checks whether the input raw data is valid. Override this method to provide your own data validation.
        /// </summary>
        /// <param name="rawData">Raw data to validate.</param>
        /// <returns>True if data is valid.</returns>
        protected internal override bool ValidateData(string rawData)
        {
            bool dataValid = base.ValidateData(rawData);
            if (dataValid)
            {
                int data = int.Parse(rawData);
                // 3 is the smallest value that gives two bars, and 131070 is sixteen wide bars,
                // the longest code this scheme allows.
                dataValid = data >= 3 && data <= 131070;
            }
            return dataValid;
        }
    }
}
